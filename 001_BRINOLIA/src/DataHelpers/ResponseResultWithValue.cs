/*
 * Adds a typed payload, Value, next to ResponseResult's error list.
 */
using BRINOLIA.Helpers;

namespace BRINOLIA.DataHelpers
{
    public class ResponseResultWithValue<T> : ResponseResult
    {
        public T Value { get; set; }
    }
}
