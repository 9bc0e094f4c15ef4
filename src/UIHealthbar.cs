/*
 * Drives a horizontal fill bar from the Player's health. Start sets up the grandchild Image as a
 * left-origin filled bar and subscribes to HealthChangedEvent, and OnDestroy unsubscribes.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIHealthbar : MonoBehaviour
{
    Image barImage;
    Player player;
    void Start()
    {
        barImage = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        barImage.type = Image.Type.Filled;
        barImage.fillMethod = Image.FillMethod.Horizontal;
        barImage.fillOrigin = 0;
        player = GameObject.Find("Player").GetComponent<Player>();
        player.HealthChangedEvent += UpdateHealth;
    }

    public void UpdateHealth()
    {
        // HealthPercentage runs from 0 to 100; for example, 40 gives a fillAmount of 0.4.
        barImage.fillAmount = player.HealthPercentage / 100f;
    }

    void OnDestroy()
    {
        player.HealthChangedEvent -= UpdateHealth;
    }
}
