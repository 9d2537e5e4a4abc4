namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// JSON reading and writing: LoadJson parses into ParsedObjects (objects as
    /// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as int).
    /// </summary>
    public interface IDynamicDataProvider
    {
        void LoadJson(string json);
        object ParsedObjects { get; }
        T GetFromJson<T>(object parsed);
        string GetJson(object value);
    }
}
