using UnityEngine;

public class TextCtr : MonoBehaviour {

    public GameObject showHurt;
    public int num;
    public string nums;

    void Start()
    {
    
    }

	void Update () {
        nums = gameObject.GetComponent<UILabel>().text;
        // Throws if this object's label text is not a plain integer, including when it is empty.
        num = int.Parse(nums);
        // Runs every frame, so a label reading "3" makes showHurt display "+150%攻击力".
        showHurt.GetComponent<UILabel>().text = "+" + num * 50 + "%攻击力";
	}
}
