using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs scripted steps one after another (prefab "Batch", instantiated as "Batch Process" by
/// GameManager.LoadBatchProcess). A step starts when the one before it reports CommandComplete;
/// while a batch runs, the screens it drives report their steps done (IsRun) instead of going on
/// by themselves. After the last step, or on Break, the batch ends and removes itself. It belongs to
/// the scene it was made in.
/// </summary>
public class Batch : MonoBehaviour
{
	public enum CommandType
	{
		/// <summary>
		/// Leave the current scene for the one it was entered from, else the stage map.
		/// </summary>
		STATE_GO_BACK,
	}

	private static Batch _instance = null;
	public static Batch instance
	{
		get { return _instance; }
	}

	public static bool instanceEnabled
	{
		get { return (_instance != null); }
	}

	private Queue<CommandType> commandQueue = new Queue<CommandType>();
	private bool isRun = false;

	/// <summary>
	/// The newest batch is the one the game talks to.
	/// </summary>
	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public bool IsRun()
	{
		return isRun;
	}

	public void AddCommand(CommandType type)
	{
		commandQueue.Enqueue(type);
	}

	/// <summary>
	/// Starts the first step; a batch already running goes on at its own pace.
	/// </summary>
	public void RunCommand()
	{
		if (isRun)
		{
			return;
		}

		isRun = true;
		NextCommand();
	}

	/// <summary>
	/// The current step is done: the next one starts, or the batch ends.
	/// </summary>
	public void CommandComplete()
	{
		if (!isRun)
		{
			return;
		}

		NextCommand();
	}

	/// <summary>
	/// Stops the batch (an error popup took over): the steps left are dropped.
	/// </summary>
	public void Break()
	{
		commandQueue.Clear();
		EndBatch();
	}

	private void NextCommand()
	{
		if (commandQueue.Count == 0)
		{
			EndBatch();
			return;
		}

		ExecuteCommand(commandQueue.Dequeue());
	}

	private void ExecuteCommand(CommandType type)
	{
		switch (type)
		{
			case CommandType.STATE_GO_BACK:
				if (!GameSceneManager.GoPreviewScene())
				{
					GameSceneManager.LoadScene(GameSceneManager.TYPE.STAGE_MAP);
				}
				// The scene changes at the end of the frame; asking for it is the whole step.
				CommandComplete();
				break;

			default:
				CommandComplete();
				break;
		}
	}

	private void EndBatch()
	{
		isRun = false;
		Destroy(gameObject);
	}
}
