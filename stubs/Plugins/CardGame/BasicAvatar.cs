// Stand-in of the card-game library this code came from: the player profile base class and the mahjong tag that user.cs names.
public class BasicAvatar
{
    public string name;
    public int uid;
    public string IconLink;
    public int PersonalRoomCardCount;
}

public class specialMJTag { }
