namespace Dratalin.HMI
{
	/// <summary>
	/// The clock positions of a dial. The number of each is its hour, as CircularScale counts
	/// them.
	/// </summary>
	public enum Position
	{
		OneOClock = 1,
		TwoOClock = 2,
		ThreeOClock = 3,
		FourOClock = 4,
		FiveOClock = 5,
		SixOClock = 6,
		SevenOClock = 7,
		EightOClock = 8,
		NineOClock = 9,
		TenOClock = 10,
		ElevenOClock = 11,
		TwelveOClock = 12
	}
}
