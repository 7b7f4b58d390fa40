/*
 * Checks the promocode and SMS clients against the collection's shared server. Tests that change
 * state use users from NewUser, so they don't meet each other's data.
 */
using System.Text.RegularExpressions;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Xunit;
using static BackEnd.Tests.SailPlayFixture;

namespace BackEnd.Tests
{
    /// <summary>
    /// Joins the "SailPlay" collection, so this class shares one server with the other classes and
    /// never runs at the same time as them.
    /// </summary>
    [Collection("SailPlay")]
    public class PromocodeAndSenderTests
    {
        private readonly SailPlayFixture _sailPlay;
        private readonly PromocodeClient _client;

        public PromocodeAndSenderTests(SailPlayFixture sailPlay)
        {
            _sailPlay = sailPlay;
            // A config without a key gets the department's correct key.
            _client = new PromocodeClient(sailPlay.Config());
        }

        [Fact]
        public void GetPromocodeInfoGivesTheCodeAndItsActions()
        {
            var promocode = Assert.Single(_client.GetPromocodeInfo("WELCOME2026").Data.Promocodes);
            Assert.Equal(("WELCOME2026", "Welcome"), (promocode.Number, promocode.Group.Name));
            Assert.Equal("discount_10_from_1000", Assert.Single(promocode.MarketingAction).Alias);
            // An unknown code comes back as an Error status, not as a failed request.
            Assert.Equal(ResponceStatus.Error, _client.GetPromocodeInfo("NO-SUCH-CODE").Data.Status);
        }

        [Fact]
        public void SearchPromocodeBindsTheCodeToOneUser()
        {
            var first = _sailPlay.NewUser();

            // Binding the same code again to the same user stays Ok. Only a second user is
            // refused.
            Assert.Equal(ResponceStatus.Ok, _client.SearchPromocode("DESSERT", Phone(first)).Data.Status);
            Assert.Equal(ResponceStatus.Ok, _client.SearchPromocode("DESSERT", Phone(first)).Data.Status);
            Assert.Equal(ResponceStatus.Error, _client.SearchPromocode("DESSERT", Phone(_sailPlay.NewUser())).Data.Status);
        }

        [Fact]
        public void GetPromocodesForUserListsTheUsersCodes()
        {
            var phone = _sailPlay.NewUser();
            // A fresh user has no codes. The bind below is not checked itself; the list afterwards
            // is.
            Assert.Empty(_client.GetPromocodesForUser(Phone(phone), null).Data.Promocodes);
            _client.SearchPromocode("WELCOME2026", Phone(phone));

            Assert.Equal("WELCOME2026", Assert.Single(_client.GetPromocodesForUser(Phone(phone), null).Data.Promocodes).Number);
        }

        [Fact]
        public void SendSmsCodeGivesAFourDigitCode()
        {
            var sms = new SenderClient(_sailPlay.Config()).SendSmsCode("79017654321").Data;
            Assert.Equal(ResponceStatus.Ok, sms.Status);
            // The code must be exactly four digits.
            Assert.Matches(new Regex("^[0-9]{4}$"), sms.SmsCode);
        }
    }
}
