/// <summary>
/// Face states of a role outside battle, as the state numbers CSFaceManager.ChangeState plays.
/// </summary>
public class CSRoleFaceManager
{
	public static class FaceState
	{
		public const int NORMAL = (int)CSFaceManager.ANIMATIONSTATE.Normal;
		public const int TALK = (int)CSFaceManager.ANIMATIONSTATE.Normal_talk;
	}
}
