// Stand-in of the app's servers: the server's in-memory store.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The server's data: the seed (masters, question types, shop items, price lists), named
    /// tables of JSON rows (accounts, orders, posts, ...) and the set of paid users.
    /// API handlers run one at a time under <see cref="Gate"/>.
    /// </summary>
    public class Store
    {
        private readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>();

        /// <summary>Paid users: only <see cref="MarkPaid"/> adds to it, no request can.</summary>
        private readonly HashSet<int> paid = new HashSet<int>();

        /// <summary>The lock that the handlers run under; take it to touch the store from elsewhere.</summary>
        public object Gate { get; } = new object();

        /// <summary>The seed file's content.</summary>
        public JObject Seed { get; }

        /// <summary>Keeps the seed and copies its "users" into the table "accounts".</summary>
        public Store(JObject seed)
        {
            Seed = seed;
            Table("accounts").AddRange((seed["users"] as JArray ?? new JArray()).Select(u => (JObject)u.DeepClone()));
        }

        /// <summary>
        /// The rows of a table, created empty on first use.
        /// </summary>
        public List<JObject> Table(string name)
        {
            lock (Gate)
            {
                List<JObject> rows;
                if (!tables.TryGetValue(name, out rows))
                {
                    rows = new List<JObject>();
                    tables[name] = rows;
                }
                return rows;
            }
        }

        /// <summary>
        /// The account row of a user in the table "accounts", or null.
        /// </summary>
        public JObject Account(int userId)
        {
            lock (Gate)
            {
                return Table("accounts").FirstOrDefault(a => (int?)a["UserId"] == userId);
            }
        }

        /// <summary>Whether the user has paid.</summary>
        public bool IsPaid(int userId)
        {
            lock (Gate)
            {
                return paid.Contains(userId);
            }
        }

        /// <summary>
        /// Marks a user paid. For tests only: no request reaches it.
        /// </summary>
        public void MarkPaid(int userId)
        {
            lock (Gate)
            {
                paid.Add(userId);
            }
        }
    }
}
