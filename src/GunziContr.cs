/*
 * Throws four sticks to get a move count. A click, or autoRun for the AI, spins every stick, and
 * when the first stick's spin ends, runOver passes the count to callBackFun.
 */
using UnityEngine;
using DG.Tweening;

public class GunziContr : MonoBehaviour {

    int num = 4;

    public Transform[] allItem = new Transform[0];

    public MeshRenderer objRender;

    int stepNum = 0;

    public CallBackFun callBackFun;

    public delegate void CallBackFun(int num);

    public bool canClick = true;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void autoRun(){
        
        // Opens the click gate so the AI's throw runs whatever its previous state.
        canClick = true;
        OnMouseDown();
    }

    void OnMouseDown()
    {
        if (canClick)
        {
            canClick = false;
            for (int i = 0; i < num; i++)
            {
                // Random.Range with ints excludes 11, so 6 to 10 is 5 of 11 outcomes per stick.
                // The count runs from 0 to 4, and a throw of 0 becomes 5.
                if(Random.Range(0,11) > 5){
                    stepNum++;
                }
                if (i == 0)
                {
                    allItem[i].DOLocalRotate(new Vector3(0, 0, Random.Range(0, 360)), 1).OnComplete(this.runOver);
                }
                else
                {
                    allItem[i].DOLocalRotate(new Vector3(0, 0, Random.Range(0, 360)), 1);
                }
            }
            if (stepNum== 0)
            {
                stepNum = 5;
            }
        }

    }

    void runOver()
    {

        callBackFun(stepNum);
        // Reset after the callback so the next throw counts from zero.
        stepNum = 0;



    }

}
