// Stands in for NGUI's UITweener: plays once from 0 to 1 (or back) over duration, on real time, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor = 0f;
	float mDir = 1f;
	float mBase, mStartTime;
	bool mStarted;
	// Tweens enabled in active objects: Engine.RunUntilIdle waits for them to finish.
	static readonly HashSet<UITweener> sRunning = new HashSet<UITweener>();

	static UITweener() {
		Engine.BusyChecks.Add(() => { sRunning.RemoveWhere(t => !t); return sRunning.Count > 0; });
	}

	void OnEnable() { sRunning.Add(this); }
	void OnDisable() { sRunning.Remove(this); }

	protected abstract void OnUpdate(float factor);

	void Update() {
		float now = Time.realtimeSinceStartup;
		if (!mStarted) { mStarted = true; mStartTime = now + delay; mBase = mFactor; }
		if (now < mStartTime) return;
		mFactor = duration > 0f ? mBase + mDir * (now - mStartTime) / duration : mDir;
		if (mDir > 0f ? mFactor < 1f : mFactor > 0f) { OnUpdate(mFactor); return; }
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		enabled = false;
		mStarted = false;
		EventDelegate.Execute(new List<EventDelegate>(onFinished));
	}

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	void Play(float dir) {
		mDir = dir;
		mStarted = false;
		enabled = true;
		Update();
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	public void SetOnFinished(EventDelegate.Callback del) { SetOnFinished(new EventDelegate(del)); }

	public void SetOnFinished(EventDelegate del) {
		onFinished.Clear();
		onFinished.Add(del);
	}

	// Gets or adds the tween on go and restarts it from the beginning over duration.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}
