/*
 * Shows one of four pay panels by moving it to the first panel's starting local position, and
 * hides all four by moving them off to (1000,1000,1000). showPay picks one of the four panels at
 * random to show.
 */
using UnityEngine;

public class PayShowCtr : MonoBehaviour {

     public Vector3 show;
     public GameObject[] easyPay = new GameObject[4];

	void Start () {
        show = easyPay[0].transform.localPosition;
        CloseEasyPay();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowEasyPay(int a) {

        easyPay[a].transform.localPosition = show;
        
    }

    public void CloseEasyPay() {

        for(int i = 0; i < 4; i++){
        
         easyPay[i].transform.localPosition = new Vector3(1000,1000,1000);
        }

    }

    public void showPay() {
        int type = Random.Range(0, 4);
        ShowEasyPay(type);
    }
}
