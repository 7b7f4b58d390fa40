/*
 * Checks each user client call against the shared server, including the token renewal of
 * SailPlayAuthenticator and the client's answer cache. Most tests register a fresh user through
 * NewUser and buy through the fixture. They then read the result back through other calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Clients.SailPlay.Base;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Params;
using Xunit;
using static BackEnd.Tests.SailPlayFixture;

namespace BackEnd.Tests
{
    [Collection("SailPlay")]
    public class UserClientTests
    {
        private readonly SailPlayFixture _sailPlay;
        private readonly UserClient _client;

        public UserClientTests(SailPlayFixture sailPlay)
        {
            _sailPlay = sailPlay;
            _client = new UserClient(sailPlay.Config());
        }

        [Fact]
        public void LoginGivesATokenThatTheAuthenticatorRenewsAfter12Hours()
        {
            // The login client gives a non-empty token.
            var login = new LoginClient(_sailPlay.Config()).Login().Data;
            Assert.Equal(ResponceStatus.Ok, login.Status);
            Assert.False(string.IsNullOrEmpty(login.Token));

            var phone = _sailPlay.NewUser();
            Assert.Equal(ResponceStatus.Ok, _client.GetUserInfo(Phone(phone), 0).Data.Status);
            // The authenticator's token is static, so it can be read after the first request that
            // logged in.
            var token = SailPlayAuthenticator.Token;
            Assert.Equal(ResponceStatus.Ok, _client.GetUserInfo(Phone(phone), 0).Data.Status);
            // A second request within the time limit reuses the token.
            Assert.Equal(token, SailPlayAuthenticator.Token);

            // Moves the private last login time of this client's authenticator 12 hours back. The
            // next request then counts the token as expired and logs in again. The field name must
            // match exactly, or GetField returns null and the call throws.
            typeof(SailPlayAuthenticator).GetField("_lastAuthenticationDate", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(_client.RestClient.Authenticator, DateTime.Now.AddHours(-12));
            Assert.Equal(ResponceStatus.Ok, _client.GetUserInfo(Phone(phone), 0).Data.Status);
            // The new login gives a different token.
            Assert.NotEqual(token, SailPlayAuthenticator.Token);
        }

        [Fact]
        public void CreateUserSendsItsFieldsAndAnExistingUserIsAnError()
        {
            // A fixed phone outside the 7900 range of NewUser. The first creation expects that no
            // user with this phone exists on the server yet.
            var phone = "79011234567";
            var userIds = new Dictionary<UserIdParam, object> { [UserIdParam.UserPhone] = phone };
            var fields = new Dictionary<CreateUserParam, object>
            {
                [CreateUserParam.FirstName] = "Anna",
                [CreateUserParam.BirthDate] = new DateTime(1990, 5, 17, 23, 30, 0),
                [CreateUserParam.Sex] = Gender.Female
            };

            var user = _client.CreateUser(userIds, fields).Data;
            Assert.Equal(ResponceStatus.Ok, user.Status);
            // The birth date comes back without its time of day, and Gender.Female round-trips.
            Assert.Equal((phone, "Anna", new DateTime(1990, 5, 17), Gender.Female), (user.Phone, user.FirstName, user.BirthDate, user.Sex));

            var again = _client.CreateUser(userIds).Data;
            Assert.Equal(ResponceStatus.Error, again.Status);
            // Creating the same phone again is an Error with this message.
            Assert.Equal("The user already exists.", again.Message);
        }

        [Fact]
        public void GetUserInfoGivesPointsAndHistory()
        {
            var phone = _sailPlay.NewUser();
            var purchase = _sailPlay.Buy(phone, Guid.NewGuid().ToString(), ("soup", 500, 1));

            var user = _client.GetUserInfo(Phone(phone), 5).Data;
            // A fresh user's total equals the points of the one purchase, and the history holds
            // just that order.
            Assert.Equal(purchase.Purchase.PointsDelta, user.Points.Total);
            Assert.Equal(purchase.Purchase.OrderNum, Assert.Single(user.History).OrderNum);
        }

        [Fact]
        public void UpdateUserChangesItsFields()
        {
            var phone = _sailPlay.NewUser();
            // The new email is built from the phone, so it is unique per user.
            var fields = new Dictionary<UpdateUserParam, object> { [UpdateUserParam.NewEmail] = phone + "@mail.example", [UpdateUserParam.LastName] = "Ivanova" };

            var user = _client.UpdateUser(Phone(phone), fields).Data;
            Assert.Equal((phone + "@mail.example", "Ivanova"), (user.Email, user.LastName));
            var byEmail = new KeyValuePair<UserIdParam, object>(UserIdParam.Email, phone + "@mail.example");
            // The new email then finds the same user.
            Assert.Equal(phone, _client.GetUserInfo(byEmail, 0).Data.Phone);
        }

        [Fact]
        public void MergeUsersMovesPointsToTheSecondUser()
        {
            var from = _sailPlay.NewUser();
            var to = _sailPlay.NewUser();
            var points = _sailPlay.Buy(from, Guid.NewGuid().ToString(), ("soup", 500, 1)).Purchase.PointsDelta;

            var merged = _client.MergeUsers(
                new KeyValuePair<FromUserParam, object>(FromUserParam.FromUserPhone, from),
                new KeyValuePair<ToUserParam, object>(ToUserParam.ToUserPhone, to)).Data;
            // PointsDelta is decimal and the total is int, hence the cast. The target user keeps
            // its phone and gets all the points.
            Assert.Equal((to, (int)points), (merged.Phone, merged.Points.Total));
            // After the merge the source user is no longer found.
            Assert.Equal(ResponceStatus.Error, _client.GetUserInfo(Phone(from), 0).Data.Status);
        }

        [Fact]
        public void GetUserTagsListsRegistrationAndPurchase()
        {
            var phone = _sailPlay.NewUser();
            _sailPlay.Buy(phone, Guid.NewGuid().ToString(), ("soup", 500, 1));

            // Events come in the order they happened.
            Assert.Equal(new[] { "Registration", "Purchase" }, _client.GetUserTags(phone).Data.Events.Select(e => e.Name));
        }

        [Fact]
        public void GetUserTagsAnswersASecondCallFromTheCache()
        {
            var phone = _sailPlay.NewUser();
            // The purchase happens after the first call. The second call still sees only the
            // registration, which shows that its answer came from the cache.
            Assert.Single(_client.GetUserTags(phone).Data.Events);
            _sailPlay.Buy(phone, Guid.NewGuid().ToString(), ("soup", 500, 1));

            Assert.Single(_client.GetUserTags(phone).Data.Events);
        }

        [Fact]
        public void TheCacheKeepsNoErrorAndTellsParametersApart()
        {
            // The 7901 prefix and the milliseconds give a phone that no other test creates.
            var phone = "7901" + DateTime.Now.ToString("HHmmssfff");
            // The Error for a missing user is not cached, because the same call succeeds once the
            // user exists.
            Assert.Equal(ResponceStatus.Error, _client.GetUserTags(Phone(phone)).Data.Status);
            _client.CreateUser(new Dictionary<UserIdParam, object> { [UserIdParam.UserPhone] = phone });
            Assert.Equal(ResponceStatus.Ok, _client.GetUserTags(Phone(phone)).Data.Status);

            Assert.Equal(ResponceStatus.Ok, _client.GetUserInfo(Phone(phone)).Data.Status);
            var byOriginId = new KeyValuePair<UserIdParam, object>(UserIdParam.OriginUserId, phone);
            // The same value as OriginUserId is a different cache entry and finds nobody.
            Assert.Equal(ResponceStatus.Error, _client.GetUserInfo(byOriginId).Data.Status);
        }

        [Fact]
        public void GetUserActionsBalanceCountsWhatIsLeft()
        {
            var phone = _sailPlay.NewUser();
            // 1200 reaches the discount action, so its remaining count drops by one while the
            // second action's count stays at its limit.
            _sailPlay.Buy(phone, Guid.NewGuid().ToString(), ("steak", 1200, 1));

            var balance = _client.GetUserActionsBalance(Phone(phone)).Data.MarketingActionInfo;
            var limits = _sailPlay.Department.MarketingActions.Select(a => a.Limit).ToList();
            Assert.Equal(new decimal?[] { limits[0] - 1, limits[1] }, balance.Select(a => a.RemainingCount));
        }

        [Fact]
        public void GetUserAttributesGivesTheSkusBoughtMost()
        {
            var phone = _sailPlay.NewUser();
            _sailPlay.Buy(phone, Guid.NewGuid().ToString(), ("tea", 100, 1), ("soup", 500, 2));

            var favourite = _client.GetUserAttributes(phone).Data.Result.FavouriteDish;
            // Soup, bought twice and for more, comes before tea.
            Assert.Equal(new[] { "soup", "tea" }, Assert.Single(favourite).Value.GetSkus());
        }

        [Fact]
        public void AddCustomVarStoresTheVar()
        {
            var phone = _sailPlay.NewUser();

            var response = _client.AddCustomVar(phone, "table", "7");
            // The raw response is checked, and its content must hold the stored pair.
            Assert.True(response.IsSuccessful);
            Assert.Contains("\"table\":\"7\"", response.Content);
        }

        [Fact]
        public void GetMarketingActionsListsTheDepartmentsActions()
        {
            var phone = _sailPlay.NewUser();

            var actions = _client.GetMarketingActions(phone).Data.MarketingActions;
            // Actions come in the department's order, and the second action's single reward lists
            // two SKUs.
            Assert.Equal(_sailPlay.Department.MarketingActions.Select(a => a.Alias), actions.Select(a => a.Alias));
            Assert.Equal(2, actions[1].Rewards.Single().Skus.Count);
        }
    }
}
