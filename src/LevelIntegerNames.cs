/*
 * Holds a plain set of public integer fields and no behaviour. The first twenty-five carry a
 * numeric suffix from 0 to 24 in declaration order, and the rest hold a score, a kill count and
 * several flag-like values, with nothing here reading or writing any of them.
 */
using UnityEngine;

public class LevelIntegerNames  {
	public int Odenwald_0;
	public int Eiterbach_1;
	public int Schönau_2;
	public int Kloster_3;
	public int Heidenloch_4;
	public int Neckarufer_5;
	public int AlteBrücke_6;
	public int Heidelberg_7;
	public int Untere_8;

	public int Marstall_9;
	public int Universität_10;

	public int HLG_11;
	public int HLG_Dach_12;
	public int Himmel_13;

	public int Felsenmeer_14;
	public int Heiligenberg_Landeplatz_15;


	public int Unterwelt_16;
	public int Uboot_17;
	public int Kanalisation_18;

	public int Schlossgarten_19;
	public int Riesenturm_20;


	public int Schlosshof_21;
	public int HotelRitter_22;

	public int Versailles_23;
	public int Durchgespielt_24;
	/// <summary>
	/// From here on the fields carry no numeric suffix.
	/// </summary>
	public int CurrentScore;
	public int FleshKills;
	public int HardMode;
	public int AlternateEnding;
	public int AlternateEnding500;
	public int BlightedHeart;
	public int AlternateEndingWolf;
	public int HeartContainers;
}
