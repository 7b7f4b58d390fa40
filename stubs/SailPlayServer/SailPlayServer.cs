// Stand-in for the SailPlay API, a server this machine can't reach: the calls that Clients.SailPlay makes,
// over HttpListener, with the state in memory. Its JSON is written from the API's field names.
// Application errors answer HTTP 200 with {"status":"error","message":...}.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.SailPlay
{
    public sealed class SailPlayServer : IDisposable
    {
        private const string SmsCodePlaceholder = "$[sms_code]";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Department _department;
        private readonly object _sync = new object();
        private readonly Random _random = new Random();
        /// <summary>
        /// Login tokens, users, purchases and promo code owners are held only in this process's
        /// memory and start empty on each run, unlike the SailPlay service, which keeps its data
        /// across restarts.
        /// </summary>
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly List<User> _users = new List<User>();
        private readonly Dictionary<string, Purchase> _purchases = new Dictionary<string, Purchase>();
        private readonly Dictionary<string, User> _promocodeOwners = new Dictionary<string, User>();
        private int _lastId;

        public SailPlayServer(string url, Department department)
        {
            _department = department;
            _listener.Prefixes.Add(url);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                try
                {
                    var context = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
                catch (Exception) when (!_listener.IsListening)
                {
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var parts = context.Request.RawUrl.Split(new[] { '?' }, 2);
            var path = parts[0].Trim('/');
            var query = HttpUtility.ParseQueryString(parts.Length > 1 ? parts[1] : string.Empty);
            object answer;
            try
            {
                lock (_sync)
                {
                    answer = Route(path, context.Request, query);
                }
            }
            catch (Exception e)
            {
                answer = new { status = "error", message = e.Message };
            }

            if (answer == null)
            {
                context.Response.StatusCode = 404;
                answer = new { status = "error", message = "Unknown method." };
            }

            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
            try
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (HttpListenerException)
            {
                // The caller has gone away.
            }
        }

        private object Route(string path, HttpListenerRequest request, NameValueCollection q)
        {
            if (path == "api/v2/login" && request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    return Login(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                }
            }

            if (request.HttpMethod != "GET")
            {
                return null;
            }

            if (!_tokens.Contains(q["token"]) || q["store_department_id"] != _department.Id)
            {
                throw new SailPlayError("Invalid token or store department.");
            }

            switch (path)
            {
                case "api/v2/users/add": return AddUser(q);
                case "api/v2/users/info": return UserJson(RequireUser(q), int.TryParse(q["history"], out var history) ? history : 0);
                case "api/v2/users/update": return UpdateUser(q);
                case "api/v2/users/merge": return MergeUsers(q);
                case "api/v2/users/tags/list": return new { status = "ok", events = RequireUser(q).Tags };
                case "api/v2/users/attributes/get-values-by-user": return UserAttributes(RequireUser(q));
                case "api/v2/users/custom-vars/add": return AddCustomVars(q);
                case "api/v2/marketing-actions/list": return MarketingActions(q);
                case "api/v2/marketing-actions/balance": return ActionsBalance(RequireUser(q));
                case "api/v2/marketing-actions/calc/light": return CalcLight(q);
                case "api/v2/purchases/new": return NewPurchase(q);
                case "api/v1/purchases/delete": return DeletePurchase(q);
                case "api/v2/promocodes/info": return new { status = "ok", promocodes = new[] { PromocodeJson(FindPromocode(q["number"])) } };
                case "api/v2/promocodes/search": return SearchPromocode(q);
                case "api/v2/promocodes/list-for-user": return PromocodesForUser(q);
                case "api/v2/sender/messages/send/sms-code": return SendSmsCode(q);
                default: return null;
            }
        }

        private object Login(NameValueCollection form)
        {
            if (form["store_department_id"] != _department.Id || form["store_department_key"] != _department.Key || form["pin_code"] != _department.PinCode)
            {
                throw new SailPlayError("Wrong store department, key or PIN code.");
            }

            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            return new { status = "ok", token, enabled = true };
        }

        private object AddUser(NameValueCollection q)
        {
            if (!HasUserId(q, string.Empty))
            {
                throw new SailPlayError("No user identifier given.");
            }

            if (FindUser(q, string.Empty) != null)
            {
                throw new SailPlayError("The user already exists.");
            }

            var user = new User { Id = ++_lastId, Phone = q["user_phone"], Email = q["email"], OriginUserId = q["origin_user_id"] };
            SetUserFields(user, q);
            AddTag(user, "Registration");
            _users.Add(user);
            return UserJson(user, 0);
        }

        private object UpdateUser(NameValueCollection q)
        {
            var user = RequireUser(q);
            user.Phone = q["new_phone"] ?? user.Phone;
            user.Email = q["new_email"] ?? user.Email;
            SetUserFields(user, q);
            return UserJson(user, 0);
        }

        private object MergeUsers(NameValueCollection q)
        {
            var from = RequireUser(q, "from_");
            var to = RequireUser(q, "to_");
            if (from == to)
            {
                throw new SailPlayError("A user can't be merged with itself.");
            }

            foreach (var purchase in _purchases.Values.Where(p => p.User == from))
            {
                purchase.User = to;
            }

            foreach (var number in _promocodeOwners.Where(p => p.Value == from).Select(p => p.Key).ToList())
            {
                _promocodeOwners[number] = to;
            }

            to.Points += from.Points;
            to.Spent += from.Spent;
            to.Tags.AddRange(from.Tags);
            _users.Remove(from);
            return UserJson(to, 0);
        }

        private object UserAttributes(User user)
        {
            var favourite = _purchases.Values.Where(p => p.User == user)
                .SelectMany(p => p.Items)
                .GroupBy(i => i.Key, i => i.Value)
                .OrderByDescending(g => g.Sum())
                .Take(3)
                .Select(g => g.Key)
                .ToList();
            var values = favourite.Any() ? new[] { new { value = new { ref_type = "sku", ref_id = string.Join(", ", favourite) } } } : new object[0];
            return new { status = "ok", result = new Dictionary<string, object> { ["Favourite Dish"] = values } };
        }

        private object AddCustomVars(NameValueCollection q)
        {
            var user = RequireUser(q);
            var vars = ParseJson(q["vars"], "vars");
            user.Vars.Merge(vars);
            return new { status = "ok", vars = user.Vars };
        }

        private object MarketingActions(NameValueCollection q)
        {
            OptionalUser(q);
            return new { status = "ok", marketing_actions = _department.MarketingActions.Select(ActionJson) };
        }

        private object ActionsBalance(User user)
        {
            var info = _department.MarketingActions.Select(a => new { id = a.Id, name = a.Name, alias = a.Alias, remaining_count = a.Limit - Uses(user, a) });
            return new { status = "ok", marketing_actions_info = info };
        }

        private object CalcLight(NameValueCollection q)
        {
            var user = OptionalUser(q);
            var answer = JObject.FromObject(new Cart(this, q["cart"], user, false).Json);
            answer.AddFirst(new JProperty("status", "ok"));
            return answer;
        }

        private object NewPurchase(NameValueCollection q)
        {
            var orderNum = q["order_num"];
            if (string.IsNullOrEmpty(orderNum) || _purchases.ContainsKey(orderNum))
            {
                throw new SailPlayError("A new order number is needed.");
            }

            var user = OptionalUser(q);
            var cart = new Cart(this, q["cart"], user, int.TryParse(q["discount_points_writeoff"], out var writeoff) && writeoff > 0);
            if (cart.Debited > (user?.Points ?? 0))
            {
                throw new SailPlayError("Not enough points to write off.");
            }

            var purchase = new Purchase
            {
                Id = ++_lastId,
                OrderNum = orderNum,
                User = user,
                Date = DateTime.Now,
                Price = cart.TotalPrice,
                Points = cart.TotalPoints,
                Debited = cart.Debited,
                Items = cart.Items,
                ActionIds = cart.Applied.Select(a => a.Id).ToList()
            };
            _purchases.Add(orderNum, purchase);
            if (user != null)
            {
                user.Points += purchase.Points - purchase.Debited;
                user.Spent += purchase.Debited;
                AddTag(user, "Purchase");
            }

            var purchaseJson = new
            {
                id = purchase.Id,
                order_num = orderNum,
                user_id = user?.Id,
                price = purchase.Price,
                points_delta = purchase.Points - purchase.Debited,
                is_completed = true,
                purchase_date = purchase.Date,
                completed_date = purchase.Date,
                store_department_id = _department.Id
            };
            return new { status = "ok", purchase = purchaseJson, cart = cart.Json };
        }

        private object DeletePurchase(NameValueCollection q)
        {
            var orderNum = q["order_num"];
            if (orderNum == null || !_purchases.TryGetValue(orderNum, out var purchase))
            {
                throw new SailPlayError("Purchase not found.");
            }

            _purchases.Remove(orderNum);
            if (purchase.User != null)
            {
                purchase.User.Points -= purchase.Points - purchase.Debited;
                purchase.User.Spent -= purchase.Debited;
            }

            return new { status = "ok", id = purchase.Id, order_num = orderNum };
        }

        private object SearchPromocode(NameValueCollection q)
        {
            var user = OptionalUser(q);
            if (q["number"] == null)
            {
                return PromocodesForUser(q);
            }

            var promocode = FindPromocode(q["number"]);
            if (user != null)
            {
                if (_promocodeOwners.TryGetValue(promocode.Number, out var owner) && owner != user)
                {
                    throw new SailPlayError("The promo code belongs to another user.");
                }

                _promocodeOwners[promocode.Number] = user;
            }

            return new { status = "ok", promocodes = new[] { PromocodeJson(promocode) } };
        }

        private object PromocodesForUser(NameValueCollection q)
        {
            var user = RequireUser(q);
            var number = q["number"] == null ? null : FindPromocode(q["number"]).Number;
            var promocodes = _department.Promocodes
                .Where(p => _promocodeOwners.TryGetValue(p.Number, out var owner) && owner == user && (number == null || p.Number == number))
                .Select(PromocodeJson);
            return new { status = "ok", promocodes };
        }

        private object SendSmsCode(NameValueCollection q)
        {
            if (string.IsNullOrEmpty(q["phone"]))
            {
                throw new SailPlayError("No phone given.");
            }

            // No SMS is sent here, unlike the SailPlay service: the text is only printed to the
            // console, and the random four-digit code is handed back to the caller as sms_code.
            var code = _random.Next(0, 10000).ToString("D4");
            var text = (q["text"] ?? SmsCodePlaceholder).Replace(SmsCodePlaceholder, code);
            Console.WriteLine($"SMS to {q["phone"]}: {text}");
            return new { status = "ok", sms_code = code };
        }

        private PromocodeData FindPromocode(string number)
        {
            return _department.Promocodes.FirstOrDefault(p => p.Number == number) ?? throw new SailPlayError("Promo code not found.");
        }

        private object PromocodeJson(PromocodeData promocode)
        {
            // The flags can_be_applied, is_expired and is_published, and the group's status,
            // enabled and type, are fixed values whatever the code's state, whereas the SailPlay
            // service reports each code's own.
            return new
            {
                number = promocode.Number,
                can_be_applied = true,
                is_expired = false,
                is_published = true,
                group = new { id = promocode.Group, name = promocode.Group, status = 1, enabled = true, type = 1 },
                marketing_action = _department.MarketingActions.Where(a => promocode.MarketingActionIds.Contains(a.Id)).Select(ActionJson)
            };
        }

        private static object ActionJson(MarketingActionData action)
        {
            return new { id = action.Id, name = action.Name, alias = action.Alias, client_msg = action.ClientMsg, status = 1, rewards = action.Rewards };
        }

        private int Uses(User user, MarketingActionData action)
        {
            return _purchases.Values.Count(p => p.User == user && p.ActionIds.Contains(action.Id));
        }

        private static bool HasUserId(NameValueCollection q, string prefix)
        {
            return q[prefix + "user_phone"] != null || q[prefix + "email"] != null || q[prefix + "origin_user_id"] != null;
        }

        private User FindUser(NameValueCollection q, string prefix)
        {
            string phone = q[prefix + "user_phone"], email = q[prefix + "email"], originUserId = q[prefix + "origin_user_id"];
            return _users.FirstOrDefault(u => (phone != null && u.Phone == phone)
                                              || (email != null && u.Email == email)
                                              || (originUserId != null && u.OriginUserId == originUserId));
        }

        private User RequireUser(NameValueCollection q, string prefix = "")
        {
            if (!HasUserId(q, prefix))
            {
                throw new SailPlayError("No user identifier given.");
            }

            return FindUser(q, prefix) ?? throw new SailPlayError("User not found.");
        }

        /// <summary>The user the call names, null when it names none; an unknown one is an error.</summary>
        private User OptionalUser(NameValueCollection q)
        {
            return HasUserId(q, string.Empty) ? RequireUser(q) : null;
        }

        private static void SetUserFields(User user, NameValueCollection q)
        {
            user.FirstName = q["first_name"] ?? user.FirstName;
            user.LastName = q["last_name"] ?? user.LastName;
            user.MiddleName = q["middle_name"] ?? user.MiddleName;
            user.BirthDate = q["birth_date"] ?? user.BirthDate;
            user.Sex = q["sex"] != null ? int.Parse(q["sex"]) : user.Sex;
        }

        private void AddTag(User user, string name)
        {
            user.Tags.Add(new { id = ++_lastId, name, create_date = DateTime.Now });
        }

        private object UserJson(User user, int history)
        {
            var rows = _purchases.Values.Where(p => p.User == user).OrderByDescending(p => p.Id).Take(history).Select(p => new
            {
                id = p.Id,
                action = "purchase",
                action_date = p.Date,
                is_completed = true,
                order_num = p.OrderNum,
                price = p.Price,
                points_delta = p.Points,
                debited_points_delta = p.Debited,
                store_department_id = _department.Id
            });
            // Here unconfirmed and spent_extra are fixed at 0 and total equals confirmed, because
            // every purchase completes at once and no points wait for confirmation, as they can in
            // SailPlay.
            return new
            {
                status = "ok",
                id = user.Id,
                phone = user.Phone,
                email = user.Email,
                origin_user_id = user.OriginUserId,
                first_name = user.FirstName,
                last_name = user.LastName,
                middle_name = user.MiddleName,
                birth_date = user.BirthDate,
                sex = user.Sex,
                points = new { confirmed = user.Points, unconfirmed = 0, spent = user.Spent, spent_extra = 0, total = user.Points },
                history = history > 0 ? rows.ToList() : null
            };
        }

        private static JObject ParseJson(string value, string name)
        {
            try
            {
                return JObject.Parse(value ?? throw new SailPlayError($"No {name} given."));
            }
            catch (JsonReaderException)
            {
                throw new SailPlayError($"Malformed {name}.");
            }
        }

        /// <summary>
        /// A cart worked out: the actions whose threshold its total reaches lower each position's price
        /// (never under min_price), points written off lower it further, and the new price earns points.
        /// </summary>
        private sealed class Cart
        {
            public Cart(SailPlayServer server, string cart, User user, bool writeOff)
            {
                var positions = ParseJson(cart, "cart").Properties().ToList();
                var total = positions.Sum(p => (decimal)p.Value["price"]);
                var actions = server._department.MarketingActions;
                // Here actions apply only by cart total and a per-user use limit read from
                // Department.json, and every action that qualifies applies at once with its
                // percentage multiplied in; the SailPlay service checks the conditions configured
                // for each action.
                Applied = actions.Where(a => total >= a.CartTotal && (user == null || server.Uses(user, a) < a.Limit)).ToList();
                Possible = actions.Except(Applied).ToList();
                var factor = Applied.Aggregate(1m, (f, a) => f * (100 - a.DiscountPercent) / 100);
                var rate = server._department.PointsRate;

                var json = new List<object>();
                foreach (var position in positions)
                {
                    var product = position.Value;
                    var price = (decimal)product["price"];
                    var minPrice = Math.Min(price, (decimal?)product["min_price"] ?? 0);
                    var afterActions = Math.Max(Math.Round(price * factor, 2), minPrice);
                    var discount = writeOff ? Math.Floor(Math.Min((decimal?)product["discount_points"] ?? 0, afterActions - minPrice)) : 0;
                    var newPrice = afterActions - discount;
                    var points = (int)Math.Floor(newPrice * rate);

                    TotalPrice += newPrice;
                    TotalPoints += points;
                    Debited += (int)discount;
                    Items.Add(new KeyValuePair<string, decimal>((string)product["sku"], (decimal)product["quantity"]));
                    json.Add(new
                    {
                        num = int.Parse(position.Name),
                        product = new { sku = (string)product["sku"] },
                        price,
                        new_price = newPrice,
                        quantity = (decimal)product["quantity"],
                        points,
                        points_rate = rate,
                        discount_points = discount,
                        discount_points_max = afterActions - minPrice
                    });
                }

                Json = new
                {
                    marketing_actions_applied = Applied.Select(ActionJson),
                    possible_marketing_actions = Possible.Select(ActionJson),
                    cart = new { positions = json, positions_count = json.Count, total_price = TotalPrice, total_points = TotalPoints }
                };
            }

            public List<MarketingActionData> Applied { get; }

            public List<MarketingActionData> Possible { get; }

            public decimal TotalPrice { get; }

            public int TotalPoints { get; }

            public int Debited { get; }

            public List<KeyValuePair<string, decimal>> Items { get; } = new List<KeyValuePair<string, decimal>>();

            public object Json { get; }
        }

        private sealed class User
        {
            public int Id { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string OriginUserId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string MiddleName { get; set; }
            public string BirthDate { get; set; }
            public int Sex { get; set; }
            public int Points { get; set; }
            public int Spent { get; set; }
            public List<object> Tags { get; } = new List<object>();
            public JObject Vars { get; } = new JObject();
        }

        private sealed class Purchase
        {
            public int Id { get; set; }
            public string OrderNum { get; set; }
            public User User { get; set; }
            public DateTime Date { get; set; }
            public decimal Price { get; set; }
            public int Points { get; set; }
            public int Debited { get; set; }
            public List<KeyValuePair<string, decimal>> Items { get; set; }
            public List<int> ActionIds { get; set; }
        }

        private sealed class SailPlayError : Exception
        {
            public SailPlayError(string message)
                : base(message)
            {
            }
        }
    }
}
