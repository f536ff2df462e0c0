/*
 * Sheets of rows keyed by an int Key with one string per language column; TableMgr indexes the
 * first sheet by Key and keeps the first row for a repeated key.
 */
using System.Collections.Generic;
using UnityEngine;

//多语言表
public class Td_Language : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [System.Serializable]
    public class Param
    {
        public int Key ;
        public string EN ;
        public string CN ;
        public string TW ;
        public string FR ;
        public string DE ;
        public string IT ;
        public string PT ;
        public string XB ;
        public string HY ;
        public string JP ;
    }
}
