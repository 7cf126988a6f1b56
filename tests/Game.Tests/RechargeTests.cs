using System.Collections.Generic;
using Ixnelix;
using ME;
using ME.Entity;
using ME.Realm.Impl;
using ME.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RechargeTests
    {
        // Watches the payment answers on their way to the game's own handler.
        private class PaymentWatch : IxnelixPayment.IDelegate
        {
            private readonly IxnelixPayment.IDelegate _game;
            public readonly List<string> paid = new List<string>();
            public IxnelixError error;

            public PaymentWatch(IxnelixPayment.IDelegate game) { _game = game; }
            public void OnInitializeSuccess(List<IxnelixProduct> products) { _game.OnInitializeSuccess(products); }
            public void OnInitializeError(IxnelixError e) { _game.OnInitializeError(e); }
            public void OnPurchaseSuccess(string sku, string cargo) { paid.Add(sku); _game.OnPurchaseSuccess(sku, cargo); }
            public void OnPurchaseError(IxnelixError e) { error = e; _game.OnPurchaseError(e); }
        }

        [Fact]
        public void BuyingARechargeOptionEndsUnpaid()
        {
            var go = new GameObject("Game");
            go.AddComponent<IxnelixSdk>();
            var game = go.AddComponent<GameIxnelix>();
            Assert.True(IxnelixLocalUser.Instance.authenticated);
            var watch = new PaymentWatch(game);
            IxnelixPayment.Instance.SetDelegate(watch);

            var item = new GameObject("Item").AddComponent<ReChargeItem>();
            item.icon = new GameObject("icon").AddComponent<Image>();
            item.num = new GameObject("num").AddComponent<BeautifulNumber>();
            item.des = new GameObject("des").AddComponent<Text>();
            item.price = new GameObject("price").AddComponent<Text>();
            item.SetInfo(new RechargeData { productID = "gem.60", gem = 60, price = 6 });
            item.Buy();

            Assert.Empty(watch.paid);
            Assert.Equal(IxnelixError.Cancelled, watch.error.Code);
        }
    }
}
