namespace Lanvania.Mercury
{
    /// <summary>
    /// Builds the coaster store's buttons: each buys its track piece.
    /// </summary>
    public class MazelCoasterItemButtonFactory : ItemButtonFactory
    {
        protected override void BuildButton(ItemData item)
        {
            base.BuildButton(item);

            _instantiator.AddComponent<MazelCoasterStoreButton>(button).InitializeButton(item);
        }
    }
}
