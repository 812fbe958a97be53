/*
 * A language the app knows, identified by its code.
 */
using System.Collections.Generic;

namespace TortaTor.Models
{
    public class Language
    {
        public static readonly Language English = new Language("en");

        public static readonly IReadOnlyList<Language> Known = new[] { English };

        public string Code { get; }

        private Language(string code)
        {
            Code = code;
        }
    }
}
