/*
 * Classifies a min–max range by whichever bound lies further from 15°C, after converting both
 * bounds to Celsius in the constructor. The distances are 15−min and max−15, and a tie picks max.
 * For min 2 and max 20, |13| > |5| selects 2°C, which is 5 or below, so the band is VeryCold and
 * ToString gives "2°C VeryCold". Thresholds are strict, so exactly 30 is Hot. A null bound throws
 * in the constructor.
 */
using Api.Common.Sdk.Models;
using System;
using System.Runtime.Serialization;

namespace Api.Common.Sdk.Helpers
{
	/// <summary>
	/// Band classification of a temperature range
	/// </summary>
	public class TemperatureBand
	{
		public TemperatureBand(Temperature min, Temperature max)
		{
			_min = min.To<Temperature.Celsius>();
			_max = max.To<Temperature.Celsius>();
		}

		public Bands Band
		{
			get
			{
				var val = this.Temperature.To<Temperature.Celsius>().Degrees;

				if (val > 30)
				{
					return Bands.VeryHot;
				}
				else if (val > 21)
				{
					return Bands.Hot;
				}
				else if (val > 11)
				{
					return Bands.Mild;
				}
				else if (val > 5)
				{
					return Bands.Cold;
				}
				else
				{
					return Bands.VeryCold;
				}
			}
		}

		/// <summary>
		/// Temperature most closes to the outlier (a.k.a +/-15).
		/// </summary>
		public Temperature Temperature
		{
			get
			{
				var minDist = 15 - _min.Degrees;
				var maxDist = _max.Degrees - 15;

				return
					Math.Abs(minDist) > Math.Abs(maxDist)
					? (Temperature)_min
					: (Temperature)_max;
			}
		}
				
		public enum Bands
		{
			[EnumMember(Value = "veryCold")]
			VeryCold = 1,
			[EnumMember(Value = "cold")]
			Cold = 2,
			[EnumMember(Value = "mild")]
			Mild = 3,
			[EnumMember(Value = "hot")]
			Hot = 4,
			[EnumMember(Value = "veryHot")]
			VeryHot = 5
		}

		public override string ToString()
		{
			return $"{this.Temperature.ToString()} {Enum.GetName(typeof(Bands), this.Band)}";
		}

		public string BandString()
		{
			return Enum.GetName(typeof(Bands), this.Band);
		}

		protected Temperature _min;
		protected Temperature _max;
	}
}
