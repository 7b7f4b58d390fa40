/*
 * Starts one in-process SailPlayServer for the "SailPlay" collection and stops it when the
 * collection is done. It also gives the tests client settings, new users and purchases. The
 * assembly-wide attribute runs every test one after another. This matters because the plugin
 * context and the authenticator token are static.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using Stubs.SailPlay;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>The SailPlay stand-in server, in-process, for the library's tests.</summary>
    public sealed class SailPlayFixture : IDisposable
    {
        /// <summary>
        /// The port differs from the one RulesTests uses for its failing requests.
        /// </summary>
        private const string Url = "http://127.0.0.1:5181/";
        /// <summary>
        /// Shared by all instances; Interlocked keeps each count unique.
        /// </summary>
        private static int _lastPhone;
        private readonly SailPlayServer _server;

        public SailPlayFixture()
        {
            Department = Department.Load();
            _server = new SailPlayServer(Url, Department);
            _server.Start();
        }

        public Department Department { get; }

        public SailPlayConfig Config(string key = null)
        {
            // A key passed in replaces only the department key, for tests of a refused login.
            return new SailPlayConfig { Server = Url, StoreDepartmentId = Department.Id, StoreDepartmentKey = key ?? Department.Key, PinCode = Department.PinCode };
        }

        /// <summary>
        /// Used through using static as the usual user identifier.
        /// </summary>
        public static KeyValuePair<UserIdParam, object> Phone(string phone)
        {
            return new KeyValuePair<UserIdParam, object>(UserIdParam.UserPhone, phone);
        }

        /// <summary>Registers a new user and returns the phone.</summary>
        public string NewUser()
        {
            // Six time digits and a three-digit counter follow the prefix. At 14:05:09 with
            // counter 7 this gives 7900140509007. Past 999 the counter part grows to four digits.
            var phone = "7900" + DateTime.Now.ToString("HHmmss") + Interlocked.Increment(ref _lastPhone).ToString("D3");
            // The creation's answer is not checked.
            new UserClient(Config()).CreateUser(new Dictionary<UserIdParam, object> { [UserIdParam.UserPhone] = phone });
            return phone;
        }

        /// <summary>Creates a purchase of the user of one position a SKU.</summary>
        public PurchaseResponceContent Buy(string phone, string orderNum, params (string Sku, decimal Price, decimal Quantity)[] items)
        {
            var cart = new Dictionary<int, Product>();
            foreach (var item in items)
            {
                // Count+1 numbers the positions 1, 2, and so on, in the order given.
                cart[cart.Count + 1] = new Product { Sku = item.Sku, Price = item.Price, Quantity = item.Quantity };
            }

            var requestParams = new Dictionary<CreatePurchaseParam, object> { [CreatePurchaseParam.OrderNum] = orderNum, [CreatePurchaseParam.Cart] = cart };
            return new PurchaseClient(Config()).CreatePurchase(requestParams, Phone(phone)).Data;
        }

        public void Dispose()
        {
            _server.Dispose();
        }
    }

    /// <summary>
    /// Binds the name "SailPlay" to this fixture, so one instance serves every class marked with
    /// that name.
    /// </summary>
    [CollectionDefinition("SailPlay")]
    public class SailPlayCollection : ICollectionFixture<SailPlayFixture>
    {
    }
}
