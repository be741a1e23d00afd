namespace EveryPang.OutGame
{
    /// <summary>
    /// MST_CONFIG 의 행 id
    /// </summary>
    public enum eMST_CONFIG_IDX
    {
        HEART_SEND_COOL_TIME = 1,
    }

    /// <summary>
    /// cs_game_end 의 clear_flag (실패 0, 중도 포기 2 는 인게임에서 숫자로 보낸다)
    /// </summary>
    public enum eGAME_END_CLEAR_FLAG
    {
        CLEAR = 1,
    }
}
