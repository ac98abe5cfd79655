// Stand-in for Steamworks.NET's (namespace Steamworks) Callback<T> and CallResult<T>. Callback<T>.Create keeps the
// handler; SteamAPI.RunCallbacks hands it the data the host queued with SteamAPI.Post. CallResult<T> is only named
// by the game (as a field type), so it is just the type.
using System;

namespace Steamworks
{
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        readonly DispatchDelegate handler;

        Callback(DispatchDelegate handler) { this.handler = handler; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            if (func == null) throw new ArgumentNullException(nameof(func));
            Callback<T> callback = new Callback<T>(func);
            SteamAPI.Register(typeof(T), data => callback.handler((T)data));
            return callback;
        }
    }

    public sealed class CallResult<T> where T : struct { }
}
