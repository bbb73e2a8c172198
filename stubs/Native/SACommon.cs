// Stand-in for Stan's Assets' common core (SA.Common): results, the singleton accessor and the id counter.
namespace SA.Common.Models
{
    public class Result
    {
        public Result(Error error = null) { Error = error; }
        public Error Error { get; }
        public bool IsSucceeded => Error == null;
    }

    public class Error
    {
        public Error(int code, string message) { Code = code; Message = message; }
        public int Code { get; }
        public string Message { get; }
    }
}

namespace SA.Common.Pattern
{
    public static class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}

namespace SA.Common.Util
{
    public static class IdFactory
    {
        static int last;
        public static int NextId => ++last;
    }
}
