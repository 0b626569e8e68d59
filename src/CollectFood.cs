/*
 * Tracks carried food: every add or clear reruns UpdateScore, which sums each item's scoreValue
 * into the canvas cheek score and sizes the player's cheeks by the item count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectFood : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI _cheekScore;

    private GameCanvas _gameCanvas;

    public List<InteractableObject> foodObj;
    private void OnEnable() {
        _gameCanvas = GameCanvas.Instance;
    }
    public void UpdateScore() {
        int score = 0;
        foodObj.ForEach(x => score += x.scoreValue);

        PlayerController.Instance.SetCheekSize(foodObj.Count);
        _gameCanvas.SetCheekScore(score);
    }

    public void AddFood(InteractableObject interactableObject) {
        foodObj.Add(interactableObject);
        UpdateScore();
    }
    public void ClearFood(bool createFloater = false) {
        // With createFloater, the carried total is shown as a negative floater at the player
        // before clearing. For example, items worth 5 and 10 give -15.
        if (createFloater)
        {
            int score = 0;
            foodObj.ForEach(x => score += x.scoreValue);
            _gameCanvas.CreateFloater(-score, PlayerController.Instance.transform.position);
        }
        foodObj.Clear();
        UpdateScore();
    }
}
