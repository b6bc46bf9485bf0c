/*
 * Reads spin, rig and bonus settings from UI input fields and hands itself to the slots game
 * controller to run a probability simulation. Start fills the rig probability fields from the
 * constants, and SimulateSlots parses every field through SetData before the controller reads
 * them, so non-numeric text throws at that point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpinSimulator : MonoBehaviour
{
    public InputField spinCountField;

    public InputField rigCountField;

    public InputField rigMultiplier;

    public InputField[] rigProbability;

    public InputField bonusPayout;

    public GameObject spinNumber;
    public GameObject payouts;
    public GameObject spinEvents;
    public GameObject textObj;
    public Text rateOfExhaustion;
    public Text totalPayout;
    public int spinCount;
    public int rigCount;
    public List<Text> payoutTexts = new List<Text>();
    public List<Text> eventTexts = new List<Text>();
    public float minigamePayout = 0f;
    public int[] resultCells = new int[9];

    private int patternMultiplier;

    public void Start()
    {
        spinCount = Convert.ToInt32(spinCountField.text);
        rigCount = Convert.ToInt32(rigCountField.text);

        // The loop stops one short of RIG_PROBABILITY's length, so the last entry gets no field.
        for (int i = 0; i < SlotsConstants.RIG_PROBABILITY.Length - 1; i++)
        {
            rigProbability[i].text = SlotsConstants.RIG_PROBABILITY[i].ToString();
        }
    }

    public void SimulateSlots()
    {
        SetData();
        MonoManager<SlotsGameController>.Instance.DebugProbability(this);
    }

    public void SetData()
    {
        spinCount = Convert.ToInt32(spinCountField.text);
        rigCount = Convert.ToInt32(rigCountField.text);

        for (int i = 0; i < SlotsConstants.RIG_PROBABILITY.Length - 1; i++)
        {
            // Each parsed field is written back into the constants through AdjustRigChance at the
            // same index.
            SlotsConstants.AdjustRigChance(float.Parse(rigProbability[i].text), i);
        }
        minigamePayout = float.Parse(bonusPayout.text);
    }

    public int GetRigMultiplier()
    {
        // The entered value is lowered by one, so typing 3 yields 2.
        return int.Parse(rigMultiplier.text)-1;
    }
}
