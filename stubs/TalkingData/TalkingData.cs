// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, AccountType,
// TDGAVirtualCurrency), written for this project's host from the game's callers. It records
// nothing, sends nothing and never fails.

public enum AccountType
{
    ANONYMOUS
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
    }

    public static void OnEnd()
    {
    }

    public static string GetDeviceId()
    {
        return "stand-in-device";
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
    }

    public void SetAccountName(string accountName)
    {
    }

    public void SetLevel(int level)
    {
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
    }

    public static void OnChargeSuccess(string orderId)
    {
    }
}
