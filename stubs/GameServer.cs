// Stand-in for a connection to the game server, which can't be had here: it is connected only when
// a caller says so, and keeps the heartbeats that it is asked to send.
using System.Collections.Generic;

public class GameSocket
{
    public bool Connected;

    public List<int> Heartbeats = new List<int>();

    public void GameHeart(int val)
    {
        Heartbeats.Add(val);
    }
}
