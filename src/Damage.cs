/*
 * A damage value: an amount plus a bit mask of types, with one bit per type. Each asX method
 * scores the damage for one kind of creature. It counts how many of the damage's type bits that
 * kind responds to and multiplies the count by the amount, so damage with several types hits
 * harder.
 */
using UnityEngine;

public class Damage {
	public static int sharp = 1;
	public static int pointy = 1 << 1;
	public static int blunt = 1 << 2;
	public static int hot = 1 << 3;
	public static int cold = 1 << 4;
	public static int holy = 1 << 5;
	public static int corrosive = 1 << 6;
	public static int poison = 1 << 7;
	public static int necrotic = 1 << 8;
	public static int loud = 1 << 9;
	public static int mental = 1 << 10;
	public static int electric = 1 << 11;

	/// <summary>
	/// The groups are built by adding flags. This equals a bitwise OR only because each flag is a
	/// separate single bit.
	/// </summary>
	public static int physical = sharp + pointy + blunt + loud;
	public static int energy = hot + cold + corrosive + electric;
	public static int insect = sharp + pointy + blunt + hot + cold + poison + electric;
	private static int plant = sharp + pointy + blunt + cold + corrosive;
	private static int mech = sharp + pointy + blunt + hot + cold + corrosive + loud + electric;
	private static int aetherpotent = holy + mental + necrotic;
	private static int zombiebane = hot + holy;
	private static int zombienormal = sharp + pointy + blunt + corrosive;
	private static int zombaid = necrotic + electric;
	/// <summary>
	/// A type of zero has no bits set, so it scores 0 in every asX method.
	/// </summary>
	public int myType;
	public float myAmount;


	public Damage(float theAmount, int theType){
		myAmount = theAmount;
		myType = theType;
	}


	public float asLiving(){
		// Every bit counts once, but holy is subtracted twice. sharp|holy with amount 5 gives
		// 5*(2-2) = 0.
		return myAmount * (TypeCount() - 2 * TypeCount(myType & holy));
	}

	public float asInsect(){
		// Only type bits in the insect group count. Holy, corrosive, necrotic, loud and mental add
		// nothing.
		return myAmount * TypeCount (myType & insect);
	}

	internal float asGreenskin()
	{
		return myAmount * TypeCount();
	}

	internal float asPlant()
	{
		// Hot is not in the plant group but adds two for each bit, so hot alone with amount 4
		// gives 8.
		return myAmount * (TypeCount(myType & plant) + 2 * TypeCount(myType & hot));
	}

	public float asMechanical(){
		return myAmount * TypeCount (myType & mech);
	}

	public float asSpecter(){
		return myAmount * TypeCount (myType & aetherpotent);
	}

	public float asZombie(){
		// The result can be negative. Necrotic alone gives minus the amount, which HitMe subtracts
		// from HP as healing.
		return myAmount * (TypeCount (myType & zombienormal) + 2 * TypeCount (myType & zombiebane) - TypeCount (myType & zombaid));
	}

	public float asReptile(){
		// Hot cancels its own count and cold counts twice. hot|sharp with amount 3 gives 3*(2-1+0)
		// = 3.
		return myAmount * (TypeCount () - TypeCount (myType & hot) + TypeCount (myType & cold));
	}

	/// <summary>
	/// Counts the set bits of myType by adding neighbouring bit fields of width 1, 2, 4, 8 and 16
	/// in parallel.
	/// </summary>
	private int TypeCount() {
		int SWAR = (myType & 1431655765) + (myType >> 1 & 1431655765);
		SWAR = (SWAR & 858993459) + (SWAR >> 2 & 858993459);
		SWAR = (SWAR & 252645135) + (SWAR >> 4 & 252645135);
		SWAR = (SWAR & 16711935) + (SWAR >> 8 & 16711935);
		return (SWAR & 65535) + (SWAR >> 16 & 65535);
	}
	/// <summary>
	/// The same count for any mask; used on myType masked by a group.
	/// </summary>
	private int TypeCount(int t) {
		int SWAR = (t & 1431655765) + (t >> 1 & 1431655765);
		SWAR = (SWAR & 858993459) + (SWAR >> 2 & 858993459);
		SWAR = (SWAR & 252645135) + (SWAR >> 4 & 252645135);
		SWAR = (SWAR & 16711935) + (SWAR >> 8 & 16711935);
		return (SWAR & 65535) + (SWAR >> 16 & 65535);
	}
}
