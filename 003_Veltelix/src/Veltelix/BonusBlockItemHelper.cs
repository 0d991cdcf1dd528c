/*
 * Implements IBonusBlockItemHelper with fixed values. Its colors are six-digit hex without
 * brackets, and every improvement color except ImproveColor matches the default. It also gives a
 * "+" sign and a "KM" distance label, and PreferableSize returns the size it receives unchanged.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
	public class BonusBlockItemHelper : IBonusBlockItemHelper
	{
		public string DefaultColor
		{
			get { return "FFE49C"; }
		}

		public string ImproveColor
		{
			get { return "FDFF37"; }
		}

		public string ImproveColorWithoutProgressFirstPart
		{
			get { return "FFE49C"; }
		}

		public string ImproveColorWithoutProgressSecondPart
		{
			get { return "FFE49C"; }
		}

		public string ImproveColorWithoutProgress
		{
			get { return "FFE49C"; }
		}

		public string PlusSign
		{
			get { return "+"; }
		}

		public string Distance
		{
			get { return "KM"; }
		}

		public Point PreferableSize(BonusBlockItem control, Point preferableSize)
		{
			return preferableSize;
		}
	}
}
