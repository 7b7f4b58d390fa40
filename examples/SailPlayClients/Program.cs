// The library's example: with a server URL (the first argument) and the demo department, it registers a user,
// calculates a two-position cart, creates the purchase, prints the user's points, and deletes the purchase.
using System;
using System.Collections.Generic;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;

namespace Examples.SailPlayClients
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Both clients below share this one config; the server comes from the first argument
            // or falls back to a local address, and the department id, key and PIN code are fixed
            // demo values.
            var config = new SailPlayConfig
            {
                Server = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/",
                StoreDepartmentId = "1542",
                StoreDepartmentKey = "demo-department-key",
                PinCode = "4321"
            };
            var userClient = new UserClient(config);
            var purchaseClient = new PurchaseClient(config);

            // "MMddHHmmss" makes ten digits from the current time; for example, 14:05:09 on 3
            // March gives 79000303140509. Each second gets a new phone, but two runs in the same
            // second would reuse one.
            var phone = "7900" + DateTime.Now.ToString("MMddHHmmss");
            // This pair identifies the user by phone for Calc, GetUserInfo and CreatePurchase;
            // CreateUser takes its ids as a dictionary instead.
            var user = new KeyValuePair<UserIdParam, object>(UserIdParam.UserPhone, phone);
            var created = userClient.CreateUser(
                new Dictionary<UserIdParam, object> { [UserIdParam.UserPhone] = phone },
                new Dictionary<CreateUserParam, object> { [CreateUserParam.FirstName] = "Anna" });
            // ErrorMessage is shown only when Data or its Message is null, and the run goes on
            // even if creation failed.
            Console.WriteLine($"User {phone}: {created.Data?.Status} {created.Data?.Message ?? created.ErrorMessage}");

            // Keys 1 and 2 are cart positions; the list prices add up to 450 + 1250 = 1700.
            var cart = new Dictionary<int, Product>
            {
                [1] = new Product { Sku = "soup", Price = 450, Quantity = 1 },
                [2] = new Product { Sku = "steak", Price = 1250, Quantity = 1 }
            };
            // Data may be null, so the later null-conditional reads and the empty Gift array keep
            // printing from throwing.
            var calc = purchaseClient.Calc(new Dictionary<CalcParam, object> { [CalcParam.Cart] = cart }, user).Data;
            Console.WriteLine($"Cart: {calc?.Cart?.TotalPrice} to pay, {calc?.Cart?.TotalPoints} points");
            foreach (var gift in calc?.GetGifts() ?? new Gift[0])
            {
                Console.WriteLine($"Possible gift: {gift.Sku} for {gift.Price}");
            }

            Console.WriteLine($"Points before the purchase: {userClient.GetUserInfo(user, 0).Data?.Points?.Total}");
            // "N" writes the GUID as 32 hex digits without hyphens; DeletePurchase uses the same
            // value later.
            var orderNum = Guid.NewGuid().ToString("N");
            var purchase = purchaseClient.CreatePurchase(
                new Dictionary<CreatePurchaseParam, object> { [CreatePurchaseParam.OrderNum] = orderNum, [CreatePurchaseParam.Cart] = cart },
                user);
            Console.WriteLine($"Purchase {orderNum}: {purchase.Data?.Status}, {purchase.Data?.Purchase?.PointsDelta} points");
            Console.WriteLine($"Points after the purchase: {userClient.GetUserInfo(user, 0).Data?.Points?.Total}");

            // The last points read shows the balance after the purchase is removed.
            var deleted = purchaseClient.DeletePurchase(orderNum);
            Console.WriteLine($"Purchase deleted: {deleted.Data?.Status}; points: {userClient.GetUserInfo(user, 0).Data?.Points?.Total}");
        }
    }
}
