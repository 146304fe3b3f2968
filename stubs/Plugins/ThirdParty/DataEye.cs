// Stands in for the DataEye analytics SDK (DCAgent, DCAccount, DCLevels, DCTask, DCCoin, DCVirtualCurrency, DCEvent and their enums): keeps its settings, reports nothing.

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

/// <summary>The agent: its settings are kept; nothing is uploaded anywhere.</summary>
public class DCAgent
{
	private static readonly DCAgent s_instance = new DCAgent();
	private static bool s_debugMode;
	private static DCReportMode s_reportMode;
	private static string s_version;
	private string m_appId;
	private string m_channelId;

	public static DCAgent getInstance()
	{
		return s_instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		m_appId = appId;
		m_channelId = channelId;
	}

	public static void setDebugMode(bool debugMode)
	{
		s_debugMode = debugMode;
	}

	public static void setReportMode(DCReportMode mode)
	{
		s_reportMode = mode;
	}

	public static void setVersion(string version)
	{
		s_version = version;
	}

	/// <summary>Reports are not sent anywhere: there is nothing to upload.</summary>
	public static void uploadNow()
	{
	}

	public static void onKillProcessOrExit()
	{
	}
}

/// <summary>The account being reported on: kept, not sent.</summary>
public class DCAccount
{
	private static string s_accountId;
	private static string s_gameServer;
	private static DCAccountType s_accountType;
	private static int s_level;

	public static void login(string accountId, string gameServer)
	{
		s_accountId = accountId;
		s_gameServer = gameServer;
	}

	public static void logout()
	{
		s_accountId = null;
	}

	public static void setAccountType(DCAccountType accountType)
	{
		s_accountType = accountType;
	}

	public static void setGameServer(string gameServer)
	{
		s_gameServer = gameServer;
	}

	public static void setLevel(int level)
	{
		s_level = level;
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
