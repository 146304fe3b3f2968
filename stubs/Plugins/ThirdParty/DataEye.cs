// Stands in for the DataEye analytics SDK (DCAgent, DCAccount, DCLevels, DCTask, DCCoin, DCVirtualCurrency, DCEvent and their enums): reports nothing.

/// <summary>When reports are made: DC_AFTER_LOGIN holds them until an account logs in.</summary>
public enum DCReportMode
{
	DC_AFTER_LOGIN = 1,
}

/// <summary>The account's kind; the caller passes it as a number cast to this type.</summary>
public enum DCAccountType
{
}

/// <summary>The task's kind; the caller passes it as a number cast to this type.</summary>
public enum DCTaskType
{
}

/// <summary>The agent: its settings go nowhere; nothing is uploaded anywhere.</summary>
public class DCAgent
{
	private static readonly DCAgent s_instance = new DCAgent();

	public static DCAgent getInstance()
	{
		return s_instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
	}

	public static void setDebugMode(bool debugMode)
	{
	}

	public static void setReportMode(DCReportMode mode)
	{
	}

	public static void setVersion(string version)
	{
	}

	/// <summary>Reports are not sent anywhere: there is nothing to upload.</summary>
	public static void uploadNow()
	{
	}

	public static void onKillProcessOrExit()
	{
	}
}

/// <summary>The account being reported on: not sent.</summary>
public class DCAccount
{
	public static void login(string accountId, string gameServer)
	{
	}

	public static void logout()
	{
	}

	public static void setAccountType(DCAccountType accountType)
	{
	}

	public static void setGameServer(string gameServer)
	{
	}

	public static void setLevel(int level)
	{
	}
}

/// <summary>Level reports: not sent.</summary>
public class DCLevels
{
	public static void begin(string levelId)
	{
	}

	public static void complete(string levelId)
	{
	}

	public static void fail(string levelId, string failReason)
	{
	}
}

/// <summary>Task reports: not sent.</summary>
public class DCTask
{
	public static void begin(string taskId, DCTaskType taskType)
	{
	}

	public static void complete(string taskId)
	{
	}

	public static void fail(string taskId, string failReason)
	{
	}
}

/// <summary>Coin reports: not sent.</summary>
public class DCCoin
{
	public static void setCoinNum(long total, string coinType)
	{
	}

	public static void gain(string reason, string coinType, long gain, long total)
	{
	}

	public static void lost(string reason, string coinType, long lost, long total)
	{
	}
}

/// <summary>Payment reports: not sent.</summary>
public class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, string paymentType, double currencyAmount, string currencyType, string virtualCurrencyName)
	{
	}
}

/// <summary>Custom event reports: not sent.</summary>
public class DCEvent
{
	public static void onEvent(string eventId, System.Collections.Generic.Dictionary<string, string> eventMap)
	{
	}
}
