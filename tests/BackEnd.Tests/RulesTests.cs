/*
 * Checks rules shared by all clients. A wrong key fails both the login and any request that needs
 * a token. The parameter helpers decide what is sent and how it is written. SafeExecute retries
 * failed requests and logs each failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using Newtonsoft.Json.Linq;
using RestSharp;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;
using static BackEnd.Tests.SailPlayFixture;

namespace BackEnd.Tests
{
    [Collection("SailPlay")]
    public class RulesTests
    {
        private readonly SailPlayFixture _sailPlay;

        public RulesTests(SailPlayFixture sailPlay)
        {
            _sailPlay = sailPlay;
        }

        [Fact]
        public void AWrongDepartmentKeyFailsTheLoginAndTheRequestThatNeedsIt()
        {
            // The id and PIN stay correct; only the key is wrong.
            var config = _sailPlay.Config("wrong-key");

            Assert.Equal(ResponceStatus.Error, new LoginClient(config).Login().Data.Status);
            var response = new UserClient(config).GetUserInfo(Phone(_sailPlay.NewUser()), 0);
            // The request that needs a login gives no data and carries an AuthenticationException
            // instead.
            Assert.Null(response.Data);
            Assert.IsType<AuthenticationException>(response.ErrorException);
        }

        [Fact]
        public void RequestParametersSkipNullsAndWriteDatesGenderAndObjects()
        {
            var cart = new Dictionary<int, Product> { [1] = new Product { Sku = "soup", Price = 500, Quantity = 2 } };
            // The null value and Gender.None are left out. A DateTime keeps only its date, and a
            // DateTimeOffset is written by its own local date without a shift to UTC. Male is
            // written as 1, and the cart as JSON keyed by position.
            var request = new RestRequest()
                .AddParameterIfNotNull("nothing", (object)null)
                .AddParameterIfNotNull("date", (object)new DateTime(2024, 3, 5, 23, 59, 0))
                .AddParameterIfNotNull("offset", (object)new DateTimeOffset(2024, 3, 6, 1, 0, 0, TimeSpan.FromHours(3)))
                .AddParameterIfNotNull("male", (object)Gender.Male)
                .AddParameterIfNotNull("unknown", (object)Gender.None)
                .AddParameterIfNotNull(new KeyValuePair<CalcParam, object>(CalcParam.Cart, cart));

            var values = request.Parameters.ToDictionary(p => p.Name, p => (string)p.Value);
            Assert.Equal(new[] { "date", "offset", "male", "cart" }, values.Keys);
            Assert.Equal(("2024-03-05", "2024-03-06", "1"), (values["date"], values["offset"], values["male"]));
            Assert.Equal("soup", (string)JObject.Parse(values["cart"])["1"]["sku"]);
        }

        [Fact]
        public void SafeExecuteRetriesATransportFailure()
        {
            var retries = new List<LogEvent>();
            var logger = new LoggerConfiguration().WriteTo.Sink(new ListSink(retries)).CreateLogger();
            // The tests start no server at this address, so every try fails in transport.
            var client = new RestClient(new RestClientOptions("http://127.0.0.1:5189/"));

            // Two retries with no pause between them keep the test fast, and two failures are
            // logged.
            var response = client.SafeExecute<LoginResponceContent>(new RestRequest("api/v2/login/", Method.Post), logger, retryCount: 2, sleepSeconds: 0);
            // After the last try the response still carries the error instead of throwing.
            Assert.NotNull(response.ErrorException);
            Assert.Equal(2, retries.Count(e => e.MessageTemplate.Text.StartsWith("Request failed.")));
        }

        /// <summary>
        /// Collects every event into the list given by the caller, so the test can count them.
        /// </summary>
        private sealed class ListSink : ILogEventSink
        {
            private readonly List<LogEvent> _events;

            public ListSink(List<LogEvent> events)
            {
                _events = events;
            }

            public void Emit(LogEvent logEvent)
            {
                _events.Add(logEvent);
            }
        }
    }
}
