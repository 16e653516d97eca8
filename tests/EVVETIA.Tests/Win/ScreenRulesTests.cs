using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Chart;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// Rules of part 002's screens that run without WPF windows.
    /// </summary>
    [Collection("PortalApi")]
    public class ScreenRulesTests
    {
        [Fact]
        public void PasswordsTakeOnlyLettersAndDigitsOnEveryScreen()
        {
            var change = new ChangePasswordViewModel();
            var account = new MyAccountViewModel();
            foreach (var validate in new System.Func<string, bool>[] { change.ValidatePassword, account.ValidatePassword })
            {
                Assert.True(validate("Bella2026"));
                Assert.False(validate("pa$$word"));
                Assert.False(validate("two words"));
            }
        }

        [Fact]
        public void DataAnalysisStatistics()
        {
            Assert.Equal(3, DataAnalysisViewModel.Median(new double[] { 5, 1, 3 }));
            Assert.Equal(2.5, DataAnalysisViewModel.Median(new double[] { 4, 1, 3, 2 }));
            Assert.Equal(new[] { 2, 4 }, DataAnalysisViewModel.Intersect(new[] { 1, 2, 2, 3, 4 }, new[] { 4, 2, 9 }));
            Assert.Equal(new[] { 1, 3 }, DataAnalysisViewModel.Difference(new[] { 1, 2, 2, 3, 4 }, new[] { 4, 2, 9 }));
            Assert.Equal(33.33, DataAnalysisViewModel.Percentage(1, 3));
            Assert.Equal(0, DataAnalysisViewModel.Percentage(2, 0));
        }
    }
}
