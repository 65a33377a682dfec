/*
 * Grows a target in from zero scale. On a tutorial plank, it reports analytics once when it first
 * comes within 15 units above the camera and again when collected. DestroySelf asks the parent
 * Plank for the next target unless dontSpawnNext is set, then unregisters and destroys itself.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
	public string comboText;

	public TextMesh comboValue;

	public int bonusValue;

	public bool dontSpawnNext;

	private bool _isTutorial;

	private bool _isAppeared;

	private void Start()
	{
		Plank plank = transform.parent.GetComponent<Plank>();
		_isTutorial = plank != null && plank.TutTargets;

		iTween.ScaleFrom(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "isLocal", true, "time", 0.65f, "easeType", iTween.EaseType.easeOutBack));
	}

	private void Update()
	{
		if (_isTutorial && !_isAppeared)
		{
			// _isAppeared latches so the sighting is sent once; comboText "1" and empty pick
			// different keys, and any other text sends nothing.
			if (transform.position.y - Camera.main.transform.position.y < 15)
			{
				_isAppeared = true;
				if (comboText == "1")
				{
					Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_seepowerup1, "1");
				}
				else if (comboText == string.Empty)
				{
					Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_seepowerup2, "1");
				}
			}
		}
	}

	public void Shrink()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "isLocal", true, "time", 0.65f, "easeType", iTween.EaseType.easeOutBack));
	}

	public void DestroySelf()
	{
		if (_isTutorial)
		{
			if (comboText == "1")
			{
				Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_getpowerup1, "1");
			}
			else if (comboText == string.Empty)
			{
				Yodo1SDKManager.Instance.AnalyticsData(StaticString.NewTutorialAnalyticsKey.tutoriallevel_getpowerup2, "1");
			}
		}

		// TargetHit runs before removal from activeTargets, so the plank still lists this target
		// during that call.
		if (!dontSpawnNext)
		{
			GetComponentInParent<Plank>().TargetHit();
		}

		GetComponentInParent<Plank>().activeTargets.Remove(gameObject);
		Destroy(gameObject);
	}
}
