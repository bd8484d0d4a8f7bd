// Stand-in for Spine's Unity runtime (Spine.Unity): SkeletonDataAsset and the SkeletonAnimation component.
// The asset names the placeholder skeleton data file (format in Spine/Spine.cs): its skeletonJSON TextAsset,
// else the TextAsset that Resources.Load<TextAsset>(asset.name) finds under src/Resources. So a prefab gets one
// with `Resources.Load<SkeletonDataAsset>("Spine/Hero")` (a placeholder asset named after the path) or
// `new SkeletonDataAsset { name = "Spine/Hero" }`. No asset, or no file, gives the default data.
// SkeletonAnimation advances its AnimationState in Update by Time.deltaTime * timeScale while it is enabled and
// active; its skeleton and state are made in Awake (or on first use) and are not copied by Instantiate: a
// clone makes its own. Only the members the game calls, and those a layout needs to set a skeleton up.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonDataAsset : Object
	{
		/// <summary>The data file; when null, the TextAsset at the Resources path given by name is used.</summary>
		public TextAsset skeletonJSON;
		SkeletonData data;

		/// <summary>Reads the data file once; without one, the default data.</summary>
		public SkeletonData GetSkeletonData(bool quiet)
		{
			if (data != null) return data;
			TextAsset file = skeletonJSON;
			if (file == null && !string.IsNullOrEmpty(name)) file = Resources.Load<TextAsset>(name);
			data = file == null ? SkeletonData.Empty() : SkeletonData.Parse(file.text, name);
			return data;
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class SkeletonAnimation : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName = "default";
		public float timeScale = 1f;
		/// <summary>Whether the starting animation (AnimationName) loops.</summary>
		public bool loop;
		[SerializeField] string _animationName;
		// Not copied by Instantiate: a clone makes its own.
		[System.NonSerialized] Skeleton _skeleton;
		[System.NonSerialized] AnimationState _state;

		void Ensure() { if (_state == null) Initialize(false); }

		public AnimationState state { get { Ensure(); return _state; } }
		public AnimationState AnimationState { get { return state; } }
		public Skeleton skeleton { get { Ensure(); return _skeleton; } }
		public Skeleton Skeleton { get { return skeleton; } }

		/// <summary>The animation playing on track 0; setting it plays that animation (looping as `loop` says).</summary>
		public string AnimationName
		{
			get
			{
				if (_state == null) return _animationName;
				TrackEntry e = _state.Current(0);
				return e == null ? null : e.ToString();
			}
			set
			{
				_animationName = value;
				if (_state == null) return;
				if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
				else
				{
					TrackEntry e = _state.Current(0);
					if (e == null || e.ToString() != value) _state.SetAnimation(0, value, loop);
				}
			}
		}

		/// <summary>Makes the skeleton and state from the data asset (again when overwrite), with the initial skin and starting animation.</summary>
		public void Initialize(bool overwrite)
		{
			if (!overwrite && _state != null) return;
			SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : SkeletonData.Empty();
			var skeleton = new Skeleton(data); var state = new AnimationState(data);
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
			{
				data.EnsureSkin(initialSkinName);
				skeleton.SetSkin(initialSkinName);
			}
			if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
			_skeleton = skeleton; _state = state;
		}

		void Awake()
		{
			Initialize(false);
		}

		void Update()
		{
			state.Update(Time.deltaTime * timeScale);
		}
	}
}
