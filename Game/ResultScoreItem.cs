using UnityEngine;

public class ResultScoreItem : MonoBehaviour {

    public UILabel _label;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows one integer, used for the exp and coin rows.
    /// </summary>
    public void SetScore( int score )
    {
        _label.text = score.ToString();
    }
}
