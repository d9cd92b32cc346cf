/*
 * Wraps an int as an object Id with value equality and ordering, and converts implicitly to and
 * from int.
 */
namespace sellarel.HumanMDL
{
	public struct RokId
	{
		private int m_value;

		public RokId(int value)
		{
			this.m_value = value;
		}

		public int Value
		{
			get { return this.m_value; }
		}

		public override string ToString()
		{
			return this.Value.ToString();
		}

		public override bool Equals(object obj)
		{
			// Objects of any other type are never equal; a boxed RokId compares by value through
			// the == operator.
			return (obj is RokId) && ((RokId)obj == this);
		}

		public override int GetHashCode()
		{
			return this.Value;
		}

		public static implicit operator int(RokId value)
		{
			return value.Value;
		}

		/// <summary>
		/// Lets plain ints, such as the loader's parsed ids, be passed wherever a RokId is
		/// expected.
		/// </summary>
		public static implicit operator RokId(int value)
		{
			return new RokId(value);
		}

		public static bool operator ==(RokId value1, RokId value2)
		{
			return value1.Value == value2.Value;
		}

		public static bool operator !=(RokId value1, RokId value2)
		{
			return value1.Value != value2.Value;
		}

		/// <summary>
		/// These ordering operators drive the binary searches in RokObjectCollection.
		/// </summary>
		public static bool operator >(RokId value1, RokId value2)
		{
			return value1.Value > value2.Value;
		}

		public static bool operator <(RokId value1, RokId value2)
		{
			return value1.Value < value2.Value;
		}

		public static bool operator >=(RokId value1, RokId value2)
		{
			return value1.Value >= value2.Value;
		}

		public static bool operator <=(RokId value1, RokId value2)
		{
			return value1.Value <= value2.Value;
		}
	}
}
