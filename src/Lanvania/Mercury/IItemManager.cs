namespace Lanvania.Mercury
{
    public interface IItemManager
    {
        /// <summary>The item with the id, or null.</summary>
        ItemData FetchData(int id);

        ItemData FetchRandomData();
    }
}
