/*
 * Steps through the hand chosen in LevelWindow one event at a time. Reset clones Data.Hand's cards
 * into a display strip. Update then runs a four-second cycle per event: fade in until 1 s, card
 * slide and bob until 3 s, fade out until 4 s. It then calls LaunchEvent, which starts the
 * matching game-window scene and sets Data.OnEvent to pause the cycle. Once every slot has been
 * played, the cycle jumps to its end, and LaunchEvent marks the tutorial done and starts the next
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MapWindow : GenericWindow
{

    private int _eventsCount = 0;

    public GameObject NextEvent;
    public GameObject PreviousEvent;

    public Image NextImage;
    public Image PreviousImage;
    public Sprite RopeSprite;
    public Sprite DefaultEvent;

    public GameObject Hand;

    private Vector2 _originalNextPosition;
    private Vector2 _targetNextPosition;

    private Vector2 _originalPreviousPosition;
    private Vector2 _targetPreviousPosition;

    private float _time = 0;
    private float _timeElapsed;

    public override void Open()
    {
        base.Open();
        Reset();

        GameFcts.CardInteraction(false);
    }

    public void Reset()
    {
        Data.OnEvent = false;
        // The next card starts half the parent width plus 50 to the right and slides to the
        // centre. The previous card starts centred and slides the same distance off to the left.
        // Both sit at y = -40.
        _originalNextPosition = new Vector2(GetComponentInParent<RectTransform>().rect.width / 2 + 50, -40);
        _targetNextPosition = new Vector2(0, -40);

        _targetPreviousPosition = new Vector2(-GetComponentInParent<RectTransform>().rect.width / 2 - 50, -40);
        _originalPreviousPosition = new Vector2(0, -40);

        _time = 0;
        _eventsCount = 0;
        _timeElapsed = 0;

        NextEvent.GetComponent<RectTransform>().anchoredPosition = _originalNextPosition;
        PreviousEvent.GetComponent<RectTransform>().anchoredPosition = _originalPreviousPosition;

		foreach (Transform child in Hand.transform)
		{
			Destroy(child.gameObject);
		}

		// The strip is only for display; LaunchEvent reads event names from Data.Hand itself.
		foreach (Transform t in Data.Hand)
		{
			Transform clone = Instantiate(t, Vector3.zero, Quaternion.identity);
			clone.name = t.name;
			clone.transform.SetParent(Hand.transform);
			clone.transform.localScale = Vector3.one;
		}

    }

    public void Start()
    {
    }

    // Update is called once per frame

    void Update()
    {
        if (Data.OnEvent)
        {
            return;
        }

        // Setting _time to 4 skips the animation, so the final branch calls LaunchEvent at once
        // and takes its end-of-hand path.
        if (_eventsCount >= Data.NumberOfSlots)
        {
            _time = 4;
        }
        else
        {
            _time += Time.deltaTime;
        }

        foreach (Transform child in NextEvent.transform)
        {
            if (child.name == "Rope")
            {
                // The rope shows on the next card only while an event remains, and on the previous
                // card only after at least one event has been played.
                child.GetComponent<Image>().sprite = (_eventsCount < Data.NumberOfSlots) ? RopeSprite : DefaultEvent;
            }
        }

        foreach (Transform child in PreviousEvent.transform)
        {
            if (child.name == "Rope")
            {
                child.GetComponent<Image>().sprite = (_eventsCount - 1 >= 0) ? RopeSprite : DefaultEvent;
            }
        }

        NextImage.sprite = (_eventsCount < Data.NumberOfSlots) ? Data.Hand[_eventsCount].GetComponent<Image>().sprite : DefaultEvent;
        PreviousImage.sprite = (_eventsCount - 1 >= 0) ? Data.Hand[_eventsCount - 1].GetComponent<Image>().sprite : DefaultEvent;

        for (int i = 0; i < Hand.transform.childCount; i++)
        {
            // Cards already played are tinted black.
            Hand.transform.GetChild(i).GetComponent<Image>().color = (i < _eventsCount) ? Color.black : Color.white;
        }

        // The first three team members jump one after another, 0.1 s apart, at the start of each
        // cycle, so Team needs at least three entries.
        if (_time < 0.1 && Data.Team[0].alive)
        {
            Data.Team[0].Jump(3.9f, 3.0f);
        }

        if (_time < 0.2 && Data.Team[1].alive)
        {
            Data.Team[1].Jump(3.8f, 3.0f);
        }

        if (_time < 0.3 && Data.Team[2].alive)
        {
            Data.Team[2].Jump(3.7f, 3.0f);
        }


        if (_time < 1f)
        {
            GameFcts.Transition(true);
        }
        else if (_time < 3f)
        {
            AnimationEvent(false);
        }
        else if (_time < 4)
        {
            GameFcts.Transition(false);
        }
        else
        {
            _time = 0;
			// Positions are reset so the next cycle's slide starts from the offscreen right again.
			NextEvent.GetComponent<RectTransform>().anchoredPosition = _originalNextPosition;
			PreviousEvent.GetComponent<RectTransform>().anchoredPosition = _originalPreviousPosition;
			LaunchEvent();
        }
    }

    private void LaunchEvent()
    {
        Data.OnEvent = true;
        if (_eventsCount >= Data.NumberOfSlots)
        {
            // End of hand: clears the counter, sets TutorialIndex[0], resets the strip, hides the
            // MapWindow object and asks the game window to start a level.
            _eventsCount = 0;
            Data.TutorialIndex[0] = true;
            Reset();
            GameObject.Find("MapWindow").SetActive(false);
            ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartLevel();
        }
        else
        {
            switch (Data.Hand[_eventsCount].name)
            {
                case "Inn":
                    ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartInn();
                    break;
                case "Boss":
                    ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartBattle(true, Data.TutorialIndex[0]);
                    DisplayMessage("A Boss appeared !");
                    break;
                case "Battle":
                    ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartBattle(false, Data.TutorialIndex[0]);
                    DisplayMessage("A Battle started !");
                    break;

                case "Mystery":
                    DisplayMessage("A Mystery discovered !");
                    // In the tutorial a Mystery always gives treasure (1). Afterwards
                    // Random.Range(0, 2) yields 0 for a trap or 1 for treasure with equal odds.
                    int trapIndex = Data.TutorialIndex[0] ? UnityEngine.Random.Range(0, 2) : 1;
                    switch (trapIndex)
                    {
                        case 0:
                            ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartTrap();
                            break;
                        case 1:
                            ((GameWindow)manager.GetWindow((int)Windows.GameWindow - 1)).StartTreasure();
                            break;
                    }
                    break;
            }

            // Counted after launching, so the next cycle shows the following card and tints this
            // one black.
            _eventsCount++;
        }
    }

    private void DisplayMessage(string text)
    {
        MessageWindow messageWindow = manager.Open((int)Windows.MessageWindow - 1, false) as MessageWindow;
        messageWindow.text = text;
    }

    private void AnimationEvent(bool done)
    {
        // PingPong makes y bob between -40 and -38 with a 0.4 s period. Meanwhile x closes 4 times
        // deltaTime of its remaining gap each frame, about 7% at 60 fps, so it slows as it
        // arrives.
        float y = Mathf.PingPong(_timeElapsed * 10.0f, 2.0f) + _targetNextPosition.y;
        NextEvent.GetComponent<RectTransform>().anchoredPosition = new Vector2(Vector2.Lerp(NextEvent.GetComponent<RectTransform>().anchoredPosition, done ? _originalNextPosition : _targetNextPosition, 4.0f * Time.deltaTime).x, y);

        float y2 = Mathf.PingPong(_timeElapsed * 10.0f, 2.0f) + _targetPreviousPosition.y;
        PreviousEvent.GetComponent<RectTransform>().anchoredPosition = new Vector2(Vector2.Lerp(PreviousEvent.GetComponent<RectTransform>().anchoredPosition, done ? _originalPreviousPosition : _targetPreviousPosition, 4.0f * Time.deltaTime).x, y2);
        _timeElapsed += Time.deltaTime;
    }
}
