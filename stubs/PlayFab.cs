// Stand-in for the PlayFab client: a game server that is not rebuilt. Each request is written out,
// and the error callback answers as it would for a client that never logged in.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        private static PlayFabError NotLoggedIn => new PlayFabError { ErrorMessage = "Must be logged in to call this method" };

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            Debug.Log("PlayFab event: " + request.EventName);
            errorCallback?.Invoke(NotLoggedIn);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Debug.Log("PlayFab statistics: " + string.Join(", ", request.Statistics.Select(s => $"{s.StatisticName}={s.Value}")));
            errorCallback?.Invoke(NotLoggedIn);
        }
    }
}

namespace PlayFab.ClientModels
{
    public class WriteClientPlayerEventRequest
    {
        public string EventName;
    }

    public class WriteEventResponse
    {
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsResult
    {
    }
}
