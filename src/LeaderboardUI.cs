/*
 * Each time it is enabled, fills a text field with up to five top leaderboard entries, one line
 * each with name, best score and level, or "No Scores Yet" when there are none; nothing is written
 * if no BirdLeaderboard exists.
 */
using TMPro;
using UnityEngine;

public class LeaderboardUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _leaderboardText;

    private void OnEnable()
    {
        if (!BirdLeaderboard.Instance)
            return;

        DisplayLeaderboard();
    }

    private void DisplayLeaderboard()
    {
        var topScorerRequested = BirdLeaderboard.Instance.RequestLeaderboard(5);

        var scoreDataToDisplay = "No Scores Yet";
        
        if (topScorerRequested.Count > 0)
        {
            scoreDataToDisplay = "";

            foreach (var topScore in topScorerRequested)
            {
                scoreDataToDisplay += $"{topScore.Username} - {topScore.MaxScore:n0} (Lv. {topScore.MaxLevel})\n";
            }
        }

        _leaderboardText.text = scoreDataToDisplay;
    }
}
