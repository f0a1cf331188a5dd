using System.Collections.Generic;

public class User : BasicAvatar
{

    public int SeatID { get; set; }
    public int ServerSeatID { get; set; }
    /// <summary>
    /// The constructor leaves this null until it is assigned.
    /// </summary>
    public List<specialMJTag> AllSpecialTag { get; set; }
    public int Score { get; set; }
    public bool IsReady { get; set; }
    public string IP { get; set; }
    public bool IsTing { get; set; }
    public int AlreadyAddScore { get; set; }
    

    /// <summary>
    /// Copies only the name, uid, icon link and room card count from the given avatar; the seat,
    /// score, flag and IP properties keep their defaults of zero, false or null.
    /// </summary>
    public User(BasicAvatar ava)
    {
        this.name = ava.name;
        this.uid = ava.uid;
        this.IconLink = ava.IconLink;
        this.PersonalRoomCardCount = ava.PersonalRoomCardCount;
    }

}
