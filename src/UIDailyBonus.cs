using Mimenia.SDK;
using Mimenia.SDK.GUI;

/// <summary>The daily bonus; whether today's is collected is kept in the save under "daily".</summary>
public class UIDailyBonus : WindowBase
{
    public static UIDailyBonus Instance;
    public bool IsCollected;

    protected override void Awake()
    {
        Instance = this;
        PlayerData.SerializationSubscribe("daily", p => IsCollected, (p, collected) => IsCollected = collected);
    }
}
