/*
 * Tracks progress on tasks from the TaskList data and stores each count in PlayerPrefs under a
 * TaskProgress_ key with the task id. The Take methods choose the active main and daily tasks.
 * AddProgress advances those taken tasks and pays rewards, and TaskCondition reports each change
 * to a listener.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;

public class TaskAssetManager
{
    public delegate void SendCondition(int current, int amounts, int taskType);

    private static TaskAssetManager _instance;
    /// <summary>
    /// The tasks AddProgress counts; each Take method rebuilds its own kind.
    /// </summary>
    private readonly List<TaskData> taken = new List<TaskData>();

    public static TaskAssetManager Instance { get { return _instance ?? (_instance = new TaskAssetManager()); } }

    public SendCondition TaskCondition;

    private static List<TaskData> Tasks { get { return DataFileManager.Instance.GetData<TaskData>("TaskList"); } }

    public static int GetProgress(int taskID)
    {
        return PlayerPrefs.GetInt("TaskProgress_" + taskID, 0);
    }

    public void TakeMainTask()
    {
        taken.RemoveAll(t => t.Kind == "Main");
        // Only the first main task in list order whose stored progress is below its amount, or
        // none if all are done.
        TaskData main = Tasks.Find(t => t.Kind == "Main" && GetProgress(t.ID) < t.Amount);
        if (main != null)
        {
            taken.Add(main);
        }
    }

    public void TakeDailyTask()
    {
        taken.RemoveAll(t => t.Kind == "Daily");
        // All daily tasks, finished or not; AddProgress later skips the finished ones.
        taken.AddRange(Tasks.FindAll(t => t.Kind == "Daily"));
    }

    public void RestartCondition()
    {
        // Resets stored daily progress to 0; the taken list and rewards already paid are left as
        // they are.
        foreach (TaskData t in Tasks.FindAll(t => t.Kind == "Daily"))
        {
            PlayerPrefs.SetInt("TaskProgress_" + t.ID, 0);
        }
    }

    public void TalkingDataInfo()
    {
        foreach (TaskData t in Tasks)
        {
            // Sends one event per task, with kind and id joined, saying whether stored progress
            // has reached the amount.
            JavaCommunication.Instance.OnTDEvent("任务", t.Kind + t.ID, GetProgress(t.ID) >= t.Amount ? "完成" : "未完成");
        }
    }

    // Counts progress of every taken, unfinished task of that condition; distance and score keep
    // the best value instead of adding. A task reaching its amount pays its reward in coins.
    public void AddProgress(TaskData.eTaskConditionType type, int value)
    {
        // Loops over a copy so a TaskCondition listener can change the taken list during the loop.
        foreach (TaskData t in taken.ToArray())
        {
            int current = GetProgress(t.ID);
            if (t.ConditionType != type || current >= t.Amount)
            {
                continue;
            }
            bool best = type == TaskData.eTaskConditionType.RunDistance || type == TaskData.eTaskConditionType.Score;
            // Example: with an amount of 100 and current at 60, adding 50 caps at 100 and pays the
            // reward. A best-value score of 40 leaves 60, so the task is skipped.
            int next = Mathf.Min(best ? Mathf.Max(current, value) : current + value, t.Amount);
            if (next == current)
            {
                continue;
            }
            current = next;
            PlayerPrefs.SetInt("TaskProgress_" + t.ID, current);
            if (current >= t.Amount)
            {
                SaveDataManager.CoinCount += t.Reward;
            }
            if (TaskCondition != null)
            {
                TaskCondition(current, t.Amount, (int)type);
            }
        }
    }
}
