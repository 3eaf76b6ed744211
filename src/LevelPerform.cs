/*
 * Holds one level's result: finished flag, score, time, rank and stars. The id constructor sets
 * each of them to zero or false.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPerform
{
    // 关卡ID（从1开始）
    public int Id;
    // 是否已通关
    public bool Finished;
    // 分数
    public int Score;
    // 通关用时
    public int Time;
    // 排名
    public int Rank;
    // 星级
    public int StarNum;

    public LevelPerform(int id)
    {
        Id = id;
        Finished = false;
        Score = 0;
        Time = 0;
        Rank = 0;
        StarNum = 0;
    }

    public LevelPerform() { }
}
