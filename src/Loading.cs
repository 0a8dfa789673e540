/*
 * Drives a loading screen: a slider and percent label tweened between two values, a cycling dots
 * label and random tips, all running while the object is active. ShowLogin and ShowLoading show
 * the screen and start the bar; Hide runs the bar to full and then deactivates and resets the
 * object through HideSelf.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class Loading : MonoBehaviour {

	 /// <summary>
	 /// Set by the first instance's Start only; later instances leave it as is.
	 /// </summary>
	 private static Loading self = null;
	 public static Loading Self{
		get{
			return self;
		}
	}



	private Transform tfSelf;
	private GameObject objSelf;
	private UISlider uiSlider;
	private UILabel lb_progress;

	private UILabel lb_tips;
	/// <summary>
	/// loading动画。
	/// </summary>
	private UILabel lb_loadAnim;

	private string[] loadAnimStr = new string[]{"游戏加载中.", "游戏加载中..", "游戏加载中..."};
	private bool isAnim;

	private Tween start_loading;
	
	void Start () {
		if (self == null) {
			self = this;
		}
		tfSelf = transform;
		objSelf = transform.gameObject;
		uiSlider = tfSelf.FindChild ("root/Slider").GetComponent<UISlider>();
		lb_progress = tfSelf.FindChild ("root/Slider/progress").GetComponent<UILabel> ();
		lb_tips = tfSelf.FindChild ("root/Slider/tips").GetComponent<UILabel> ();
		lb_loadAnim = tfSelf.FindChild ("root/Slider/load").GetComponent<UILabel> ();

		transform.FindChild ("root/Texture").GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("hall/nguitex/eq_image_denglu3");

		Init ();

		ShowLogin ();
	}


	/// <summary>
	/// Cycles the three strings every half second; isAnim keeps a second copy from starting, and
	/// Init clears it so the next show restarts the loop.
	/// </summary>
	private IEnumerator ShowAnim(){

		isAnim = true;
		int index = 0;
	    while (gameObject.activeSelf) {
	        if (index>=loadAnimStr.Length) {
	            index = 0;
	        }
	        lb_loadAnim.text = loadAnimStr[index];
	        index++;
			yield return new WaitForSeconds (0.5f);
	    }
	}



	public void ShowLogin(float from = 0f, float to = 0.8f, float time = 5f){
		// Runs on another MonoBehaviour, so the two-second wait and the finish notice still
		// complete if this object is deactivated.
		VelnetraSDK.Self.StartCoroutine (Finshload ());
		StartProgress (false, from, to, time);
	}

	/// <summary>
	/// 资源加载完成。
	/// </summary>
	/// <returns>The finshload.</returns>
	private IEnumerator Finshload(){
		yield return new WaitForSeconds(2f);
		PacketInfo.NoticeGameLoadFinish();
	}

	public void ShowLoading(float from = 0f, float to = 0.8f, float time = 5f) {
		StartProgress (false, from, to, time);
	}
	
	public void Hide(float time = 0.5f) {
		if (objSelf.activeSelf) {
			// Runs the bar from its current value to full over the given time, then hides.
			StartProgress (true, uiSlider.value, 1f, time);
		}
	}

	private void HideSelf(){
		Init ();
		objSelf.SetActive (false);
	}

	private void StartProgress(bool hide, float from, float to, float time){
		objSelf.SetActive (true);
		if (!hide) {
			if(start_loading != null){
				// The tween is reused, not rebuilt, with this start's from, to and time.
				((Tweener)start_loading).ChangeValues(from, to, time);
				start_loading.Restart(true);
			}
			else{
				// SetAutoKill(false) keeps the tween alive after it ends so later starts can reuse
				// it; the label shows the value times 100, rounded by SuperRound, plus a percent
				// sign.
				start_loading = DOTween.To(delegate(float obj) {
					uiSlider.value = obj;
					lb_progress.text = Global_Variable.SuperRound (obj * 100, 0) + "%";
				}, from, to, time).SetAutoKill(false);
			}
			ShowTips();
		}
		else {
			// The bar's own tween stops here, so that it does not write to the bar while it hides.
			if(start_loading != null){
				start_loading.Pause();
			}
			float start_hide = uiSlider.value;
			DOTween.To(delegate(float obj) {
				uiSlider.value = obj;
				lb_progress.text = Global_Variable.SuperRound (obj * 100, 0) + "%";
			}, start_hide, 1f, time).OnComplete(this.HideSelf);
		}
		if (!isAnim) {
			StartCoroutine(ShowAnim());
		}
	}

	private void Init(){
		isAnim = false;
		uiSlider.value = .0f;
		lb_progress.text = string.Empty;
	}

	private void ShowTips(){
		StartCoroutine (Tips ());
	}

	/// <summary>
	/// Waits only 0.1 seconds when no tip was found, so a tips table that arrives later shows up
	/// quickly; otherwise each tip stays for three seconds.
	/// </summary>
	private IEnumerator Tips(){
		while (gameObject.activeSelf) {
			lb_tips.text = GetSingleTips ();
			if(lb_tips.text.Equals(string.Empty)) {
				yield return new WaitForSeconds (0.1f);
			}
			else {
				yield return new WaitForSeconds (3f);
			}
		}
	}

	private string GetSingleTips(){
		string tips = string.Empty;
		if (Global_Variable.loadingTips != null && Global_Variable.loadingTips.dict != null) {
			// Keys are tried as the strings "0" up to Count-1; when the picked key is absent the
			// current text is kept rather than blanked.
			string randomKey = Random.Range (0, Global_Variable.loadingTips.dict.Count).ToString ();
			if (Global_Variable.loadingTips.dict.ContainsKey (randomKey)) {
				tips = Global_Variable.loadingTips.dict [randomKey];
			} else {
				tips = lb_tips.text;
			} 
		}
		return tips;
	}
}
