using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Holds plain data classes for the grade menu and for the success and failure result screens. The
/// MonoBehaviour itself has no logic.
/// </summary>
public class NetWorkData : MonoBehaviour {

    /// <summary>
    /// Fields carrying the data_ prefix hold server values as display strings. data_userImg holds
    /// the loaded user picture as a Texture2D.
    /// </summary>
    public class gradeMenuDate
    {
        public Texture2D data_userImg;

        public string data_totalGrade;////当日练习总成绩

        public string data_worldRank;//世界总排名

        public string data_countryRank;//全国排名

        public string data_raceNotice;//比赛公告
                
        public string data_gradeNotice;//成绩公告

        public string data_bestGrade;//最好成绩排名

        public string data_carRank;//车辆排名
        
        public string cityCarGrade;//城际车辆公告
        
        public string data_queNotice;//问题公告
        
        public string data_queAdvice;//问题建议
        
        public string data_hasAnsered;//已答题数

        public string data_hasRighted;//已答对数

        public string data_hasScenice;//已过风景

        public List<string> data_rankList;//排行榜刷新

        public List<string> data_rank10;

    }
    /// <summary>
    /// Score shown after a successful round: this round's score, the best score so far and a
    /// feedback message.
    /// </summary>
    public class successMenuDate
    {
        
       public string thisGrade;//本次成就得分

       public string hisGrade;//历史最佳得分

       public string successInfo;//成就反馈

    }

    public class failureMenuDate
    {

        public string thisGrade;//本次成就得分

        public string hisGrade;//历史最佳得分

        public string failureInfo;//成就反馈

    }


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
