/// <summary>
/// Turns a number into a short display string. Below 1000 the number is printed as it is. Otherwise
/// it is divided by the largest power of 1000 not above it and given a one-letter suffix, from K up
/// to C. The float overload keeps one decimal below 1000 and three above it, and the int overload
/// keeps none below 1000 and one above. The "N" formats follow the current culture's group and
/// decimal separators.
/// </summary>
public static class BigNumberFormat
{
	/// <summary>
	/// The thresholds are tested in rising order, so the first one the value is under picks the
	/// suffix, and any negative value takes the first branch. For example, 1234567f is under 1e9,
	/// so it becomes 1.234567 and prints as "1.235M", while 999f prints as "999.0".
	/// </summary>
	public static string format(float v)
	{
		if (v < 1000)
		{
			return v.ToString("N1");
		}
		else if (v < 1000000)
		{
			return (v / 1000).ToString("N3") + "K";
		}
		else if (v < 1000000000)
		{
			return (v / 1000000).ToString("N3") + "M";
		}
		else if (v < 1000000000000)
		{
			return (v / 1000000000).ToString("N3") + "G";
		}
		else if (v < 1000000000000000)
		{
			return (v / 1000000000000).ToString("N3") + "T";
		}
		else if (v < 1000000000000000000)
		{
			return (v / 1000000000000000).ToString("N3") + "P";
		}
		else if (v < 1000000000000000000000f)
		{
			return (v / 1000000000000000000).ToString("N3") + "E";
		}
		else if (v < 1000000000000000000000000f)
		{
			return (v / 1000000000000000000000f).ToString("N3") + "Z";
		}
		else if (v < 1000000000000000000000000000f)
		{
			return (v / 1000000000000000000000000f).ToString("N3") + "Y";
		}
		else if (v < 1E+30f)
		{
			return (v / 1000000000000000000000000000f).ToString("N3") + "B";
		}
		else if (v < 1E+33f)
		{
			return (v / 1E+30f).ToString("N3") + "N";
		}
		else if (v < 1E+36f)
		{
			return (v / 1E+33f).ToString("N3") + "D";
		}

		return (v / 1E+36f).ToString("N3") + "C";
	}
	/// <summary>
	/// The division is done in float, so 1500 becomes 1.5 and prints as "1.5K", while 999 prints as
	/// "999".
	/// </summary>
	public static string format(int v)
	{
		if (v < 1000)
		{
			return v.ToString("N0");
		}
		else if (v < 1000000)
		{
			return (v / 1000.0f).ToString("N1") + "K";
		}
		else if (v < 1000000000f)
		{
			return (v / 1000000.0f).ToString("N1") + "M";
		}
		else if (v < 1000000000000)
		{
			return (v / 1000000000.0f).ToString("N1") + "G";
		}
		else if (v < 1000000000000000)
		{
			return (v / 1000000000000.0f).ToString("N1") + "T";
		}
		else if (v < 1000000000000000000)
		{
			return (v / 1000000000000000.0f).ToString("N1") + "P";
		}
		else if (v < 1000000000000000000000f)
		{
			return (v / 1000000000000000000.0f).ToString("N1") + "E";
		}
		else if (v < 1000000000000000000000000f)
		{
			return (v / 1000000000000000000000.0f).ToString("N1") + "Z";
		}
		else if (v < 1000000000000000000000000000f)
		{
			return (v / 1000000000000000000000000.0f).ToString("N1") + "Y";
		}
		else if (v < 1E+30f)
		{
			return (v / 1000000000000000000000000000.0f).ToString("N1") + "B";
		}
		else if (v < 1E+33f)
		{
			return (v / 1E+30f).ToString("N1") + "N";
		}
		else if (v < 1E+36f)
		{
			return (v / 1E+33f).ToString("N1") + "D";
		}

		return (v / 1E+36f).ToString("N1") + "C";
	}
}
