/*
 * Runs the purchase client's calc, create and delete calls against the shared server. It checks
 * the prices, gifts and points that follow from the department's marketing actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Xunit;
using static BackEnd.Tests.SailPlayFixture;

namespace BackEnd.Tests
{
    [Collection("SailPlay")]
    public class PurchaseClientTests
    {
        private readonly SailPlayFixture _sailPlay;
        private readonly PurchaseClient _client;

        public PurchaseClientTests(SailPlayFixture sailPlay)
        {
            _sailPlay = sailPlay;
            _client = new PurchaseClient(sailPlay.Config());
        }

        [Fact]
        public void CalcAppliesReachedActionsAndOffersGiftsOfTheOthers()
        {
            // Positions are keyed by number from 1, and together they cost 1300.
            var cart = new Dictionary<int, Product>
            {
                [1] = new Product { Sku = "soup", Price = 600, Quantity = 1 },
                [2] = new Product { Sku = "steak", Price = 700, Quantity = 1 }
            };

            var calc = _client.Calc(new Dictionary<CalcParam, object> { [CalcParam.Cart] = cart }, Phone(_sailPlay.NewUser())).Data;
            // 1300 reaches the 1000 threshold, so 10% comes off each price: 600 becomes 540, 700
            // becomes 630, and the total is 1170.
            Assert.Equal("discount_10_from_1000", Assert.Single(calc.MarketingActionsApplied).Alias);
            Assert.Equal(new[] { 540m, 630m }, calc.Cart.Positions.Select(p => p.NewPrice));
            Assert.Equal(1170m, calc.Cart.TotalPrice);
            var gifts = calc.GetGifts().ToList();
            // The action not reached offers the SKUs of its first reward as gifts, in the same
            // order and each at a price of 1.
            Assert.Equal(_sailPlay.Department.MarketingActions[1].Rewards[0]["skus"].Select(s => Guid.Parse((string)s)), gifts.Select(g => g.Sku));
            Assert.All(gifts, g => Assert.Equal(1m, g.Price));
        }

        [Fact]
        public void CreatePurchaseEarnsPoints()
        {
            var phone = _sailPlay.NewUser();
            var orderNum = Guid.NewGuid().ToString();

            var purchase = _sailPlay.Buy(phone, orderNum, ("soup", 500, 1));
            Assert.Equal(ResponceStatus.Ok, purchase.Status);
            // A purchase of 500 earns 50 points, and a fresh user's total then equals those
            // points.
            Assert.Equal((orderNum, 50m), (purchase.Purchase.OrderNum, purchase.Purchase.PointsDelta));
            Assert.Equal(50, new UserClient(_sailPlay.Config()).GetUserInfo(Phone(phone), 0).Data.Points.Total);
        }

        [Fact]
        public void DeletePurchaseUndoesItsPointsAndAnUnknownOneIsAnError()
        {
            var phone = _sailPlay.NewUser();
            var orderNum = Guid.NewGuid().ToString();
            _sailPlay.Buy(phone, orderNum, ("soup", 500, 1));

            var deleted = _client.DeletePurchase(orderNum).Data;
            Assert.Equal((ResponceStatus.Ok, orderNum), (deleted.Status, deleted.OrderNum));
            // Deleting takes the earned points back to zero. A second delete of the same order
            // number finds nothing and is an Error.
            Assert.Equal(0, new UserClient(_sailPlay.Config()).GetUserInfo(Phone(phone), 0).Data.Points.Total);
            Assert.Equal(ResponceStatus.Error, _client.DeletePurchase(orderNum).Data.Status);
        }
    }
}
