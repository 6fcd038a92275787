using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IdleNumber
{
	public List<int> threeDigitValues = new List<int>();

	public IdleNumber()
	{
		threeDigitValues.Add(0);
	}
	public IdleNumber(int n)
	{
		// Values up to 999 fit in one group and are stored directly. A negative n is also stored
		// as it is, and isValid then reports it as invalid.
		if (n <= 999)
			threeDigitValues.Add(n);
		else
			setFromDouble(n);
	}
	public IdleNumber(double d)
	{
		setFromDouble(d);
	}

	public IdleNumber(IdleNumber n)
	{
		threeDigitValues.Add(0);
		// Starting from zero and adding n gives an independent copy of n's groups.
		AddNumber(n);
	}

	public IdleNumber(List<int> threeDigits)
	{
		// The given list object itself is kept, so later changes through either reference show in
		// both.
		threeDigitValues = threeDigits;
	}

	public bool isValid()
	{
		foreach (int i in threeDigitValues)
		{
			if (i < 0 || i > 999)
				return false;
		}
		return true;
	}

	public int GetThreeDigitInt()
	{
		return threeDigitValues[0];
	}

	public void SetToZero()
	{
		threeDigitValues.Clear();
		threeDigitValues.Add(0);
	}

	/// <summary>
	/// For [234, 1] this gives "1.234k". The second-highest group divided by 1000 is formatted to
	/// three decimals, and its leading "0." is cut off.
	/// </summary>
	public string StringVersionA()
	{
		string s;

		if (threeDigitValues.Count == 1)
			s = threeDigitValues[0].ToString();
		else
			s = threeDigitValues[threeDigitValues.Count - 1].ToString() + "." + string.Format("{0:#,0.000}", threeDigitValues[threeDigitValues.Count - 2] / 1000.0f).Substring(2) + threeDigitDesignator(threeDigitValues.Count - 1);

		return s;
	}

	/// <summary>
	/// For [234, 1] this gives "1.2k", because the second-highest group adds one rounded decimal to
	/// the top group.
	/// </summary>
	public string StringVersionC()
	{
		string s;

		if (threeDigitValues.Count == 1)
			s = threeDigitValues[0].ToString();
		else
			s = (threeDigitValues[threeDigitValues.Count - 1] + Math.Round(threeDigitValues[threeDigitValues.Count - 2] / 1000.0f, 1, MidpointRounding.AwayFromZero)).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + threeDigitDesignator(threeDigitValues.Count - 1);

		return s;
	}

	/// <summary>
	/// Shows only the top group, so [234, 1] becomes "1k".
	/// </summary>
	public string StringVersionB()
	{
		return threeDigitValues[threeDigitValues.Count - 1].ToString() + threeDigitDesignator(threeDigitValues.Count - 1);
	}

	/// <summary>
	/// The argument is the number of groups above the lowest one, and counts past 13 get no suffix.
	/// </summary>
	string threeDigitDesignator(int threeDigitCount)
	{
		switch (threeDigitCount)
		{
		case 0:
			return string.Empty;
		case 1:
			return "k";
		case 2:
			return "m";
		case 3:
			return "b";
		case 4:
			return "t";
		case 5:
			return "q";
		case 6:
			return "Q";
		case 7:
			return "s";
		case 8:
			return "S";
		case 9:
			return "o";
		case 10:
			return "n";
		case 11:
			return "D";
		case 12:
			return "uD";
		case 13:
			return "dD";
		default:
			return string.Empty;
		}
	}

	public void AddNumber(int n)
	{
		AddNumber(new IdleNumber(n));
	}

	public void AddNumber(IdleNumber num)
	{
		setFromDouble(toDouble() + num.toDouble());
	}

	/// <summary>
	/// Subtracts from a copy so this number stays unchanged. SubtractNumber's result, which is true
	/// on equality, is the answer.
	/// </summary>
	public bool IsGreaterThanOrEqualTo(int number)
	{
		IdleNumber idleNumber = new IdleNumber();
		idleNumber.AddNumber(this);

		return idleNumber.SubtractNumber(new IdleNumber(number));
	}

	public bool IsGreaterThanOrEqualTo(IdleNumber num)
	{
		IdleNumber idleNumber = new IdleNumber();
		idleNumber.AddNumber(this);

		return idleNumber.SubtractNumber(num);
	}

	public IdleNumber GetMultipliedBy(int num)
	{
		IdleNumber newNum = new IdleNumber(this);
		newNum.MultiplyBy(num);
		return newNum;
	}

	public IdleNumber GetMultipliedBy(IdleNumber num)
	{
		IdleNumber newNum = new IdleNumber(this);
		newNum.MultiplyBy(num);
		return newNum;
	}

	public void MultiplyBy(float f)
	{
		setFromDouble(toDouble() * f);
	}

	public void MultiplyBy(IdleNumber num)
	{
		setFromDouble(toDouble() * num.toDouble());
	}

	/// <summary>
	/// Peels off one group per pass. For 1234 the first pass keeps 1234 % 1000 = 234. The second
	/// keeps 1000 % 1000000 = 1000 and divides it by 1000 to store 1, giving [234, 1]. A negative d
	/// leaves the list empty.
	/// </summary>
	public void setFromDouble(double d)
	{
		if (d == 0)
		{
			threeDigitValues = new List<int> { 0 };
		}

		else
		{
			threeDigitValues = new List<int>();

			int index = 1;
			while (d > 0)
			{
				double temp = d % Math.Pow(1000, index);
				threeDigitValues.Add((int)(temp / Math.Pow(1000, index - 1)));
				d -= temp;
				index++;
			}
		}
	}

	public double toDouble()
	{
		double d = 0;
		for (int i = 0; i < threeDigitValues.Count; i++)
		{
			d += threeDigitValues[i] * Math.Pow(1000, i);
		}
		return d;
	}

	/// <summary>
	/// A subtraction that would go below zero returns false and leaves this number unchanged.
	/// </summary>
	public bool SubtractNumber(IdleNumber num)
	{
		double d = toDouble();

		if (num.toDouble() <= d)
		{
			setFromDouble(d - num.toDouble());

			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns a ratio, not a percent, so 500 of 1000 gives 0.5.
	/// </summary>
	public float PercentageOf(IdleNumber biggerNum)
	{
		return (float)(toDouble() / biggerNum.toDouble());
	}

	public IdleNumber GetDivideBy(double d)
	{
		return new IdleNumber(toDouble() / d);
	}

	/// <summary>
	/// Reads only the two lowest groups of each number, and higher groups never enter the division.
	/// For example, [500, 2] divided by [0, 1] is 2500 / 1000 = 2.
	/// </summary>
	public IdleNumber DivideBySixDigits(IdleNumber smallerNum)
	{
		float dividend = threeDigitValues[0];

		if (threeDigitValues.Count > 1)
			dividend += (threeDigitValues[1] * 1000);

		float divisor = smallerNum.threeDigitValues[0];
		
		if (smallerNum.threeDigitValues.Count > 1)
			divisor += (smallerNum.threeDigitValues[1] * 1000);

		// The quotient is truncated and never below 1, and a result above 999 is split into two
		// groups by hand.
		int result = Mathf.Max(1, (int)(dividend / divisor));

		IdleNumber resultINum = new IdleNumber();

		if (result > 999)
			resultINum.threeDigitValues = new List<int>{result % 1000, result / 1000};
		else
		{
			resultINum = new IdleNumber(result);
		}
		return resultINum;
	}

	/// <summary>
	/// Sums 1 through i recursively, so TriNum(4) = 4 + 3 + 2 + 1 = 10.
	/// </summary>
	public static int TriNum(int i)
	{
		if (i == 0)
			return 0;
		else if (i == 1)
			return 1;
		else
			return i + TriNum(i - 1);
	}
}
