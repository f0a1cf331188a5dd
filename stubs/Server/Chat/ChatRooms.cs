// Stand-in of the app's chat socket server: the rooms behind the connections (users, members, history, unread counts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.Chat
{
    /// <summary>
    /// Reads each request line {MainCode, ChildCode, ReturnData{"0": user, "1": room key or order
    /// number, "2": message, "3": page, "4": plate, "5": message type}}: MainCode 1 is a room request
    /// (ChildCode 1 send, 2 get a page, 3 members), MainCode 0 a consultation's (ChildCode 2 send,
    /// 3 get a page, 4 read). A connection is the user whose id its last request carried.
    /// Replies are {MainCode, ChildCode, ReturnData: a ChatRoomMessageKey as JSON text}, with
    /// ChildCode 1 a new message (sent to every member and back to its sender), 2 a page,
    /// 3 the members, and MainCode the room kind: 0 customer service, 1 notices, 2 consultation.
    /// A consultation room is the room of a paid order, its members the client and the master.
    /// The rooms are kept in a file, written after each request.
    /// </summary>
    public class ChatRooms
    {
        const int PageSize = 10;
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

        class Member
        {
            public int UserId;
            /// <summary>How many of the room's messages the member has read.</summary>
            public int Read;
        }

        class Room
        {
            public string Key;
            public string Plate;
            public int SecondType;
            public int CreateUserId;
            public DateTime CreateTime = DateTime.Now;
            public readonly List<Member> Members = new List<Member>();
            public readonly List<JObject> Messages = new List<JObject>();
        }

        private readonly ChatServer server;
        private readonly Store store;
        private readonly string path;
        private readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        private readonly Dictionary<StreamWriter, int> users = new Dictionary<StreamWriter, int>();

        public ChatRooms(ChatServer server, Store store, string path)
        {
            this.server = server;
            this.store = store;
            this.path = path;
            if (File.Exists(path))
            {
                JsonConvert.PopulateObject(File.ReadAllText(path), rooms);
            }
            server.Received = Receive;
        }

        private void Receive(StreamWriter client, string line)
        {
            try
            {
                lock (store.Gate)
                {
                    Handle(client, JObject.Parse(line));
                    File.WriteAllText(path, JsonConvert.SerializeObject(rooms));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ChatRooms " + line + ": " + e);
            }
        }

        private void Handle(StreamWriter client, JObject request)
        {
            var data = request["ReturnData"] as JObject ?? new JObject();
            int user = (int?)data["0"] ?? 0;
            users[client] = user;
            string key = (string)data["1"];
            int code = (int?)request["ChildCode"] ?? 0;
            bool consultation = (int?)request["MainCode"] == 0;
            if (consultation || (string)data["4"] == "Master")
            {
                Room room = Consultation(key, user);
                if (room == null)
                {
                    return;
                }
                if (code == (consultation ? 2 : 1))
                {
                    Say(room, user, data);
                }
                else if (code == (consultation ? 3 : 2))
                {
                    Reply(client, 2, 2, Page(room, user, (int?)data["3"] ?? 1));
                }
                else if (code == 4)
                {
                    room.Members.First(m => m.UserId == user).Read = room.Messages.Count;
                }
            }
            else if (key == "Notice" || (string)data["4"] == "Notice")
            {
                Reply(client, 2, 1, Notices((int?)data["3"] ?? 1));
            }
            else if (key != null && user > 0)
            {
                Room room = KeFu(key, user);
                if (code == 1)
                {
                    Say(room, user, data);
                }
                else
                {
                    Reply(client, code, 0, code == 2 ? Page(room, user, (int?)data["3"] ?? 1) : Key(room, user));
                }
            }
        }

        /// <summary>The room of a paid order, opened for its client and master; null for anyone else.</summary>
        private Room Consultation(string number, int user)
        {
            JObject order = store.Table("orders").FirstOrDefault(o => (string)o["OrderNumber"] == number && (bool)o["IsPay"]);
            if (order == null || (user != (int)order["UserId"] && user != (int)order["MasterUserId"]))
            {
                return null;
            }
            Room room;
            if (!rooms.TryGetValue(number, out room))
            {
                rooms[number] = room = new Room { Key = number, Plate = "Master", SecondType = (int)order["OrderType"], CreateUserId = (int)order["UserId"] };
                room.Members.Add(new Member { UserId = (int)order["UserId"] });
                room.Members.Add(new Member { UserId = (int)order["MasterUserId"] });
            }
            return room;
        }

        /// <summary>A customer service room: its user and the service (user 0).</summary>
        private Room KeFu(string key, int user)
        {
            Room room;
            if (!rooms.TryGetValue(key, out room))
            {
                rooms[key] = room = new Room { Key = key, Plate = "KeFu", CreateUserId = user };
                room.Members.Add(new Member { UserId = 0 });
            }
            if (!room.Members.Any(m => m.UserId == user))
            {
                room.Members.Add(new Member { UserId = user });
            }
            return room;
        }

        /// <summary>Keeps a message and sends it to each member's connections, its sender's too.</summary>
        private void Say(Room room, int user, JObject data)
        {
            if (string.IsNullOrEmpty((string)data["2"]) || !room.Members.Any(m => m.UserId == user))
            {
                return;
            }
            var message = new JObject
            {
                ["Sender"] = user,
                ["MsgType"] = (int?)data["5"] ?? 0,
                ["Message"] = (string)data["2"],
                ["SendTime"] = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture),
            };
            room.Messages.Add(message);
            room.Members.First(m => m.UserId == user).Read = room.Messages.Count;
            foreach (var member in room.Members)
            {
                JObject key = Key(room, member.UserId);
                key["LastMessage"] = message;
                foreach (var client in users.Where(u => u.Value == member.UserId).Select(u => u.Key).ToList())
                {
                    Reply(client, 1, room.Plate == "Master" ? 2 : 0, key);
                }
            }
        }

        /// <summary>A page of the room's history (1 the newest); the member has read the room.</summary>
        private JObject Page(Room room, int user, int page)
        {
            room.Members.First(m => m.UserId == user).Read = room.Messages.Count;
            JObject key = Key(room, user);
            int skip = Math.Max(0, room.Messages.Count - page * PageSize);
            int take = Math.Max(0, room.Messages.Count - (page - 1) * PageSize - skip);
            key["chatRoomMessages"] = new JArray(room.Messages.Skip(skip).Take(take).Select(m => m.DeepClone()));
            return key;
        }

        /// <summary>A ChatRoomMessageKey of the room as the user sees it: members, pages, unread count.</summary>
        private JObject Key(Room room, int user)
        {
            Member me = room.Members.FirstOrDefault(m => m.UserId == user);
            return new JObject
            {
                ["MessageKey"] = room.Key,
                ["Plate"] = room.Plate,
                ["SecondType"] = room.SecondType,
                ["CreateUserId"] = room.CreateUserId,
                ["CreateTime"] = room.CreateTime.ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["ExpireTime"] = room.CreateTime.AddDays(7).ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["Mambers"] = new JArray(room.Members.Select(m => new JObject { ["UserId"] = m.UserId, ["HeadIcon"] = (string)store.Account(m.UserId)?["HeadIcon"] ?? "" })),
                ["UnreadNumber"] = me == null ? 0 : room.Messages.Skip(me.Read).Count(m => (int)m["Sender"] != user),
                ["allPage"] = (room.Messages.Count + PageSize - 1) / PageSize,
                ["chatRoomMessages"] = new JArray(),
            };
        }

        /// <summary>The seed's notices as a room's page.</summary>
        private JObject Notices(int page)
        {
            var notices = ((JArray)store.Seed["notices"] ?? new JArray()).ToList();
            return new JObject
            {
                ["MessageKey"] = "Notice",
                ["Plate"] = "Notice",
                ["CreateTime"] = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["ExpireTime"] = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["Mambers"] = new JArray(),
                ["allPage"] = (notices.Count + PageSize - 1) / PageSize,
                ["chatRoomMessages"] = new JArray(notices.Skip((page - 1) * PageSize).Take(PageSize)
                    .Select(n => new JObject { ["Sender"] = 0, ["MsgType"] = 0, ["Message"] = n["Message"], ["SendTime"] = n["SendTime"] })),
            };
        }

        private void Reply(StreamWriter client, int childCode, int mainCode, JObject key)
        {
            var response = new JObject { ["MainCode"] = mainCode, ["ChildCode"] = childCode, ["ReturnData"] = key.ToString(Formatting.None) };
            if (!server.Send(client, response.ToString(Formatting.None)))
            {
                users.Remove(client);
            }
        }
    }
}
