/*
 * Groups bug entries under an account with Key and IV strings, and each BugList entry carries its
 * content, a timestamp and a status string.
 */
using Rentetra.SDK.Enum;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model
{
    public class BugModel
    {
        public string  Account { set; get; }
        public string  Key { set; get; }
        public string  IV { set; get; }
        public List<BugList> BugList { set; get; }
    }

    public class BugList
    {
        public string Content { set; get; }
        public DateTime BugTime { set; get; }
        public string  Status { set; get; }
    }

}
