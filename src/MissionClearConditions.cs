/*
 * Defines three clear conditions: a kill count reached, a time elapsed, and all clear targets
 * destroyed. The kill-count and target conditions read the EnemyManagerScript counters whenever
 * they are asked. The time condition counts in its own Update and, when it first passes the limit,
 * asks MissionClearManagerScript to check all conditions again.
 */
using UnityEngine;
using Battle;

#region 敵撃破数クリア条件
public class DestructionCountClearCondition : MissionClearConditionBase
{
    int destructionCount;

    public void Init(int destructionCount)
    {
        this.destructionCount = destructionCount;
    }

    public override bool IsCleared()
    {
        // 撃破した数で判定
        if (EnemyManagerScript.Instance.DestroyedEnemyCount >= destructionCount)
        {
            // クリア確定
            return true;
        }
        return false;
    }
}
#endregion

#region 経過時間クリア条件
public class ElapsedTimeClearCondition : MissionClearConditionBase
{
    bool isElapsed;
    int time;
    float elapsedTime;

    public void Init(int time)
    {
        this.time = time;
    }

    void Update()
    {
        // The check is strictly greater than the limit, so time 60 clears on the first frame after
        // 60 s. isElapsed makes the manager call happen only once.
        elapsedTime += Time.deltaTime;
        // クリア条件をまだ満たしていない＆目標時間を経過した場合
        if (!isElapsed && time < elapsedTime)
        {
            isElapsed = true;
            MissionClearManagerScript.Instance.CheckConditions();
        }
    }

    public override bool IsCleared()
    {
        if (isElapsed)
        {
            return (true);
        }
        return (false);
    }
}
#endregion

#region クリア対象撃破クリア条件
public class TargetDestructionClearCondition : MissionClearConditionBase
{
    public void Init()
    {
        
    }

    public override bool IsCleared()
    {
        // 撃破した数で判定
        if (EnemyManagerScript.Instance.DestroyedClearTargetCount >= EnemyManagerScript.Instance.ClearTargetCount)
        {
            // クリア確定
            return true;
        }
        return false;
    }
}
#endregion
