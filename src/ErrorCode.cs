/// <summary>
/// Result codes the game server sends in "res". 0 is success; the others are the 10xx codes the
/// reply handlers compare with.
/// </summary>
public enum ErrorCode
{
    kRes_Success = 0,
    kRes_Empty = 1001,
    kRes_AlreadyExist = 1002,
    kRes_NotEnough = 1003,
    kRes_NotExist = 1005,
    kCreate_PlayerNameLengthIllegal = 1024,
    kKueScreen_IsRecivedGift = 1025,
    kNowItemAlreadyExchange = 1026,
}
