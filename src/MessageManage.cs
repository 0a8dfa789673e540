/// <summary>
/// The connections to the game server: one for the role, one for the game.
/// </summary>
public class MessageManage {

	public static GameSocket Socket_Role = new GameSocket ();
	public static GameSocket Socket_Game = new GameSocket ();

	public static bool IsRoleConnected {
		get {
			return Socket_Role.Connected;
		}
	}

	public static bool IsGameConnected {
		get {
			return Socket_Game.Connected;
		}
	}
}
