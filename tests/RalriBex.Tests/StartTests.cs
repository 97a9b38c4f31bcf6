/*
 * Boots the app on the phone host and checks that the first page shown is the login page with no
 * errors. The assembly attribute makes all tests run one at a time.
 */
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalriBex.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_app_starts_on_its_first_page()
        {
            Phone.Phone.Boot(() => new App());

            Assert.Equal("RalriBex.Views.LOGIN.LoginPage", Phone.Phone.ShownOf("PAGE").First());
            Assert.Empty(Phone.Phone.Errors);
        }
    }
}
