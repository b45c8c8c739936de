using System.Collections.Generic;
using System.Linq;

namespace BRINOLIA.Helpers
{
    /// <summary>
    /// The answer of every web API call: it succeeded when it carries no error.
    /// </summary>
    public class ResponseResult
    {
        private List<string> _errors = new List<string>();

        public List<string> Errors
        {
            get => _errors;
            set => _errors = value ?? new List<string>();
        }

        public bool Success => !Errors.Any();
    }
}
