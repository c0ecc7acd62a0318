using System;
using System.Linq;

namespace EvraNor.Exception
{
    /// <summary>
    /// 编译异常
    /// </summary>
    public class CompileException : System.Exception
    {
        /// <summary>
        /// Shows a 1-based line number, for example an index of 4 is shown as "line 5".
        /// </summary>
        public CompileException(string actorName, int line)
            : base(actorName + " : compile error in line " + (line + 1)) // User readable line index should start from 1
        {            
        }
    }
}
