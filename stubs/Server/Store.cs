// Stand-in of the app's servers: the server's store, kept in a file of its data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The server's data: the seed (masters, question types, shop items, price lists), named
    /// tables of JSON rows (accounts, orders, posts, ...), kept in a file, and the set of paid users
    /// (in memory). API handlers run one at a time under <see cref="Gate"/>.
    /// </summary>
    public class Store
    {
        private readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>();
        private readonly string path;
        /// <summary>The file's text as last read or written.</summary>
        private string saved;

        /// <summary>Paid users: only <see cref="MarkPaid"/> adds to it, no request can.</summary>
        private readonly HashSet<int> paid = new HashSet<int>();

        /// <summary>The lock that the handlers run under; take it to touch the store from elsewhere.</summary>
        public object Gate { get; } = new object();

        /// <summary>The seed file's content.</summary>
        public JObject Seed { get; }

        /// <summary>Keeps the seed and copies its "users" into the table "accounts"; the tables are kept in the file at path.</summary>
        public Store(JObject seed, string path)
        {
            Seed = seed;
            this.path = path;
            Table("accounts").AddRange((seed["users"] as JArray ?? new JArray()).Select(u => (JObject)u.DeepClone()));
        }

        /// <summary>
        /// Replaces the rows of each table the file holds by the file's; with no file (a new folder)
        /// the tables keep the seed's rows.
        /// </summary>
        public void Load()
        {
            lock (Gate)
            {
                if (!File.Exists(path))
                {
                    return;
                }
                saved = File.ReadAllText(path);
                foreach (var table in JObject.Parse(saved))
                {
                    List<JObject> rows = Table(table.Key);
                    rows.Clear();
                    rows.AddRange(table.Value.Cast<JObject>());
                }
            }
        }

        /// <summary>Writes the tables to the file when they changed.</summary>
        public void Save()
        {
            lock (Gate)
            {
                string text = JsonConvert.SerializeObject(tables);
                if (text != saved)
                {
                    File.WriteAllText(path, saved = text);
                }
            }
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
