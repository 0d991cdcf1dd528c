using System;

namespace EZData
{
	/// <summary>
	/// Float property. Use this instead of Property&lt;Float&gt; as it has faster boxing.
	/// </summary>
	public class FloatProperty : Property<float>
	{
		/// <summary>
		/// E.g. 1.00005 against 1.0 counts as equal and raises no change; 1.001 differs.
		/// </summary>
		protected override bool IsValueDifferent(float value)
		{
			// Floating point math is not deterministic so we don't expect that the
			// values will definitely be exact or null when they should be. Instead
			// we will just see if they're extremely close.
			return Math.Abs(GetValue() - value) > 0.0001f;
		}
	}

	/// <summary>
	/// Int property. Use this instead of Property&lt;Int&gt; as it has faster boxing.
	/// </summary>
	public class IntProperty : Property<int>
	{

		protected override bool IsValueDifferent(int value)
		{
			return GetValue() != value;
		}
	}

	/// <summary>
	/// Double property. Use this instead of Property&lt;Double&gt; as it has faster boxing.
	/// </summary>
	public class DoubleProperty : Property<double>
	{
		/// <summary>
		/// E.g. 2.0000005 against 2.0 counts as equal; 2.00001 differs.
		/// </summary>
		protected override bool IsValueDifferent(double value)
		{
			// Floating point math is not deterministic so we don't expect that the
			// values will definitely be exact or null when they should be. Instead
			// we will just see if they're extremely close.
			return Math.Abs(GetValue() - value) > 0.000001;
		}
	}

	/// <summary>
	/// String property. Use this instead of Property&lt;String&gt; as it has faster boxing.
	/// </summary>
	public class StringProperty : Property<string>
	{
		/// <summary>
		/// String != compares contents, so an equal new string raises no change.
		/// </summary>
		protected override bool IsValueDifferent(string value)
		{
			return GetValue() != value;
		}
	}

	/// <summary>
	/// Bool property. Use this instead of Property&lt;Bool&gt; as it has faster boxing.
	/// </summary>
	public class BoolProperty : Property<bool>
	{
		protected override bool IsValueDifferent(bool value)
		{
			return GetValue() != value;
		}
	}
}
