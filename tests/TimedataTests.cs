/*
 * Checks timedata's carrying into minutes and hours, its < and > comparisons and its hh:mm:ss
 * text.
 */
using Xunit;

public class TimedataTests {
	[Fact]
	public void CarriesComparesAndPrints() {
		timedata longer = new timedata();
		// 3661.5 s is 1 h 1 min 1 s; the half second is not shown.
		longer.addDelta(3661.5f);
		Assert.Equal("01:01:01", longer.ToString());
		longer.addSeconds(1);
		Assert.Equal("01:01:02", longer.ToString());

		timedata shorter = new timedata();
		shorter.addSeconds(59);
		shorter.addSeconds(1);
		Assert.Equal("00:01:00", shorter.ToString());
		Assert.True(longer > shorter);
		Assert.False(shorter > longer);
		Assert.True(shorter < longer);
		Assert.False(longer < shorter);
	}
}
