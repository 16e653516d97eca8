/*
 * Checks two static helpers of CommonResource: DateDifference, which shows a birth date as
 * day/month/year followed by the age, and RemoveSpecialChars, which strips punctuation but keeps
 * letters, digits and spaces.
 */
using System;
using EVVETIA.Objects.Models.User;
using EVVETIA.Tests.Api;
using EVVETIA.Win.ViewModels.Common;
using Xunit;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// Rules of EVVETIA.Win's shared CommonResource that the screens show and filter by.
    /// </summary>
    [Collection("PortalApi")]
    public class CommonResourceTests
    {
        [Fact]
        public void DateDifferenceShowsTheBirthDateAndAge()
        {
            PortalApiFixture.SignIn(new LogonModel { ID = Guid.NewGuid() });

            // An end day before the start's day of month counts only one whole month past two
            // years; a zero part is left out, so 12 days and exactly one year each show one part
            // followed by a trailing space.
            Assert.Equal("31/01/2020 (2 yrs. 1 mo.)", CommonResource.DateDifference(new DateTime(2020, 1, 31), new DateTime(2022, 3, 1)));
            Assert.Equal("01/12/2026 (12 days. )", CommonResource.DateDifference(new DateTime(2026, 12, 1), new DateTime(2026, 12, 13)));
            Assert.Equal("13/12/2025 (1 yr. )", CommonResource.DateDifference(new DateTime(2025, 12, 13), new DateTime(2026, 12, 13)));
        }

        [Fact]
        public void RemoveSpecialCharsKeepsLettersAndDigits()
        {
            // Underscores count as special characters, while the space between letters and digits
            // is kept.
            Assert.Equal("abcdefgh 12", CommonResource.RemoveSpecialChars("a,b.c/d!e@f_g(h) 1#2"));
        }
    }
}
