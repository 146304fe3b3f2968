/*
 * Static wrapper around an analytics SDK's agent, account, level, task, coin, payment and event
 * calls. Init sets debug mode, the report mode, the version and the app and channel ids on
 * DCAgent. Each other public method passes a message to Log, forwards its arguments to the
 * matching SDK call and then calls uploadNow to request an upload straight away.
 */
using UnityEngine;
using System.Collections.Generic;


public class CSDataeye
{

    static void Log(string Text)
    {

    }

    static void uploadNow()
    {
        DCAgent.uploadNow();
    }

    public static void Init(string version)
    {
        Log("Init " + version);

        DCAgent.setDebugMode(true);
        DCAgent.setReportMode(DCReportMode.DC_AFTER_LOGIN);
        DCAgent.setVersion(version);
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "App Store");

    }
    public static void onKillProcessOrExit()
    {
        Log("onKillProcessOrExit");

        // Notifies the agent of shutdown, then requests an upload of pending data.
        DCAgent.onKillProcessOrExit();
        uploadNow();
    }

    public static void DCAccount_login(string accountId, string gameServer)
    {
        Log("DCAccount_login\naccountId:" + accountId + "\ngameServer:" + gameServer);

        DCAccount.login(accountId, gameServer);
        // Also sets the account type, which uploads by itself, so a login leads to two uploadNow
        // calls.
        DCAccount_setAccountType();    

        uploadNow();
    }
    public static void DCAccount_logout()
    {
        Log("DCAccount_logout");

        DCAccount.logout();

        uploadNow();
    }
    public static void DCAccount_setAccountType()
    {
        // The account type sent is always 0, cast to DCAccountType.
        int accountType = 0;

        Log("DCAccount_setAccountType:" + accountType);
        DCAccount.setAccountType((DCAccountType)accountType);

        uploadNow();
    }
    public static void DCAccount_setGameServer(string gameServer)
    {
        Log("DCAccount_setGameServer:" + gameServer);

        DCAccount.setGameServer(gameServer);

        uploadNow();
    }
    public static void DCAccount_setLevel(int level)
    {
        Log("DCAccount_setLevel:" + level);

        DCAccount.setLevel(level);

        uploadNow();
    }

    public static void DCLevels_begin(string levelId)
    {
        Log("DCLevels_begin:" + levelId);

        DCLevels.begin(levelId);

        uploadNow();
    }
    public static void DCLevels_complete(string levelId)
    {
        Log("DCLevels_complete:" + levelId);

        DCLevels.complete(levelId);

        uploadNow();
    }
    public static void DCLevels_fail(string levelId, string reason)
    {
        Log("DCLevels_fail:\nlevelId" + levelId + "\nreason:" + reason);

        DCLevels.fail(levelId, reason);

        uploadNow();
    }

    public static void DCTask_begin(string taskId, int type)
    {
        Log("DCTask_begin:" + taskId);

        // type arrives as an int and is cast to DCTaskType without a range check.
        DCTask.begin(taskId, (DCTaskType)type);

        uploadNow();
    }
    public static void DCTask_complete(string taskId)
    {
        Log("DCTask_complete:" + taskId);

        DCTask.complete(taskId);

        uploadNow();
    }
    public static void DCTask_fail(string taskId, string reason)
    {
        Log("DCTask_fail:\ntaskId" + taskId + "\nreason:" + reason);

        DCTask.fail(taskId, reason);

        uploadNow();
    }

    public static void DDCCoin_setCoinNum(long coinNum, string coinType)
    {
        Log("DDCCoin_setCoinNum:\ncoinNum:" + coinNum + "\ncoinType:" + coinType );

        DCCoin.setCoinNum(coinNum, coinType);

        uploadNow();
    }

    public static void DCCoin_gain(string reason, string coinType, long gain, long left)
    {
        Log("DCCoin_gain:\nreason:" + reason + "\ncoinType:" + coinType + "\ngain:" + gain + "\nleft:" + left);

        DCCoin.gain(reason, coinType, gain, left);

        uploadNow();
    }

    public static void DCCoin_lost(string reason, string coinType, long lost, long left)
    {
        Log("DCCoin_lost:\nreason:" + reason + "\ncoinType:" + coinType + "\nlost:" + lost + "\nleft:" + left);

        DCCoin.lost(reason, coinType, lost, left);

        uploadNow();
    }


    public static void DCVirtualCurrency_paymentSuccess(string orderId, double currencyAmount)
    {
        Log("DCVirtualCurrency_paymentSuccess:\norderId:" + orderId + "\ncurrencyAmount:" + currencyAmount);

        // Payment type is empty, the currency is fixed to CNY and a fixed string is sent as the
        // virtual currency name.
        string paymentType = string.Empty;
        string currencyType = "CNY";
        string virtualCurrencyName = "App Store";

        DCVirtualCurrency.paymentSuccess(orderId, paymentType, currencyAmount, currencyType, virtualCurrencyName);

        uploadNow();
    }
    public static void OnEvent(string actionId, string title, string content)
    {
        Log("OnEvent:\nactionId:" + actionId + "\ntitle:" + title + "\ncontent:" + content);

        // The event carries a single title and content pair; a null title makes Dictionary.Add
        // throw.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(title, content);

        DCEvent.onEvent(actionId, dic);

        uploadNow();

    }
}
