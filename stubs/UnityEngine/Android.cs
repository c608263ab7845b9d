// Stand-in for the Android player's Java bridge and the game's activity with the publisher's SDK:
// every call is printed, and the calls in Answers are answered at once by a message to "Service".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => AndroidActivity.Call(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>The activity: "currentActivity" of UnityPlayer is the only static that src/ reads.</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public static class AndroidActivity
    {
        /// <summary>Call → (message to Service, value). Only a test's own call may change it.</summary>
        public static Dictionary<string, (string message, string value)> Answers = Defaults();

        private static bool reviewed;

        private static Dictionary<string, (string message, string value)> Defaults() => new()
        {
            ["get_Show_Video_Button"] = ("GetValueOfVideoCallback", "1"),
            ["show_Inter_Video_Ad"] = ("GetVideoCallback", "true"),
            ["get_Show_Cm_Button"] = ("GetValueOfCommentCallback", "1"),
            ["show_Cm_Dialog"] = ("GetCmCallback", "true"),
            ["get_Show_Hutui_Button"] = ("GetValueOfHutuiCallback", "1"),
            ["get_NoTest_BL"] = ("GetPercentCallback", "0"),
            ["get_Show_Ad_Level"] = ("GetShowAdsLevel", "1"),
            ["SDKPay"] = ("GetPayCallback", "false"),
            ["check_Budan_Now"] = ("GetBudanCallback", "0"),
            ["show_Ex_Dialog"] = ("GetEx_ID", "0"),
        };

        internal static void Reset()
        {
            Answers = Defaults();
            reviewed = false;
        }

        internal static void Call(string method, object[] args)
        {
            Console.WriteLine($"[activity] {method}({string.Join(", ", args)})");
            if (!Answers.TryGetValue(method, out var answer)) return;
            // The review button is offered until a review was left.
            var value = method == "get_Show_Cm_Button" && reviewed ? "0" : answer.value;
            if (method == "show_Cm_Dialog" && value == "true") reviewed = true;
            GameObject.Find("Service")?.SendMessage(answer.message, value);
        }
    }
}
