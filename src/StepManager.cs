/*
 * Holds an inspector-set, ordered list of ActionItems in stepData.
 */
using System.Collections.Generic;
using UnityEngine;

public class StepManager : MonoBehaviour
{

    public List<ActionItem> stepData = new List<ActionItem>();
}
