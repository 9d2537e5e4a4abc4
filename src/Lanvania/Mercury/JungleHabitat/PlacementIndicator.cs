/*
 * Base for clickable slots that show where an item of one placeable type can go. Each
 * item-being-placed event of that type on the bus raises a counter and, if the slot is free, shows
 * its renderers and enables its collider. Each item-placed event of that type lowers the counter,
 * and at zero hides the slot and turns the collider off unless PreserveCollider(true) was set.
 * Occupied and UnOccupied mark the slot taken or free; a freed slot reappears only while
 * placements of its type are under way. The constructor subscribes to both events, and only
 * Dispose removes them.
 */
namespace Lanvania.Mercury.JungleHabitat
{
    using System.Collections.Generic;
    using UnityEngine;
    
    public abstract class PlacementIndicator : System.IDisposable, IMonoBehaviourHookReceiver, IPlacementIndicator
    {
        protected IEventBus _eventBus;
        private IPlacement _placement;
        private PlaceableType _placeableType;
        protected bool _occupied;
        protected Transform _transform;
        private Collider _collider;
        private IEnumerable<Renderer> _renderers;
        /// <summary>
        /// Count of items of this indicator's type being placed, tracked through the two bus
        /// events. Show reveals the slot only while this is above zero.
        /// </summary>
        private int _numOfMyTypeBeingPlaced;
        /// <summary>
        /// When true, the collider stays enabled after the last placement of this type finishes.
        /// </summary>
        private bool _preserveCollider;

        public abstract void Update();

        public abstract void OnClick();
        
        public PlacementIndicator(Collider collider,
                                  Transform transfrom,
                                  IEnumerable<Renderer> renderers,
                                  IPlacement placement,
                                  PlaceableType placeableType,
                                  IEventBus eventBus)
        {
            _eventBus = eventBus;
            _transform = transfrom;
            _renderers = renderers;
            _collider = collider;
            _placement = placement;
            _placeableType = placeableType;

            // Sets the indicator on the ground beneath the placement, raised 0.01 units; ground at
            // y = 2 puts it at y = 2.01.
            _transform.position = placement.GroundPosition + 0.01f * Vector3.up;
            
            _eventBus.OnItemBeingPlaced += ItemBeingPlaced;
            _eventBus.OnItemPlaced += ItemPlaced;

            // Starts with the collider off and the renderers hidden, so nothing reaches it through
            // the collider until an item of its type is being placed.
            _collider.enabled = false;

            Hide();
        }

        #region Interface IPlacementIndicator

        public IPlacement Placement
        {
            get { return _placement; }
        }
        
        public bool IsOccupied
        {
            get { return _occupied; }
        }
        
        public PlaceableType PlaceableType
        {
            get { return _placeableType; }
        }
        #endregion

        public void Dispose()
        {
            _eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
            _eventBus.OnItemPlaced -= ItemPlaced;
        }

        /// <summary>
        /// Turns off only the renderers; the collider is left as it is.
        /// </summary>
        public void Hide()
        {
            foreach (Renderer renderer in _renderers)
            {
                renderer.enabled = false;
            }
        }

        private void Show()
        {
            if (!_occupied)
            {
                // we don't want to show the plac holders any more if a new one was placed
                // we only want to show them if there is still some being placed
                if (_numOfMyTypeBeingPlaced > 0)
                {
                    _collider.enabled = true;
                    foreach (Renderer renderer in _renderers)
                    {
                        renderer.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the renderers but does not change the collider, which may still be enabled from an
        /// ongoing placement.
        /// </summary>
        public virtual void Occupied()
        {
            _occupied = true;
            Hide();
        }

        /// <summary>
        /// Shows the slot again only while the counter is above zero, through Show.
        /// </summary>
        public virtual void UnOccupied()
        {
            _occupied = false;
            Show();
        }

        /// <summary>
        /// Read only when the counter next reaches zero; setting it does not change the collider
        /// now.
        /// </summary>
        public void PreserveCollider(bool preserveCollider)
        {
            _preserveCollider = preserveCollider;
        }

        /// <summary>
        /// Enables the collider directly, ignoring both the counter and occupancy.
        /// </summary>
        public void EnableCollider()
        {
            _collider.enabled = true;
        }

        private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
        {
            if (e.Item.PlaceableType == _placeableType)
            {
                // The counter rises even for an occupied slot, so a slot freed through UnOccupied
                // in the middle of a placement still shows.
                _numOfMyTypeBeingPlaced++;
                if (!_occupied)
                {
                    _collider.enabled = true;
                    Show();
                }
            }
        }

        private void ItemPlaced(object sender, PlaceableItemArgs e)
        {
            if (e.Item.PlaceableType == _placeableType)
            {
                // The counter is not clamped. An item-placed event without a matching being-placed
                // event takes it below zero, and Show then does nothing until enough being-placed
                // events bring it back above zero.
                _numOfMyTypeBeingPlaced--;
                if (_numOfMyTypeBeingPlaced == 0)
                {
                    Hide();

                    if (!_preserveCollider)
                    {
                        _collider.enabled = false;
                    }
                }
            }
        }

        #region InputHandling
        public void OnPress()
        {
            // Not Required
        }

        public void OnRelease()
        {
            // Not Required
        }

        public void OnMouseDrag()
        {
            // Not Required
        }

        public void OnTriggerEnter(Collider other)
        {
            // Not Required
        }

        public void OnTriggerExit(Collider other)
        {
            // Not Required
        }

        public void OnTriggerStay(Collider other)
        {
            // Not Required
        }

        public void OnCollisionEnter(Collision collision)
        {
            // Not Required
        }

        public void OnCollisionExit(Collision collision)
        {
            // Not Required
        }

        public void OnCollisionStay(Collision collision)
        {
            // Not Required
        }

        public void OnDrawGizmosSelected()
        {
            // Not Required
        }
        #endregion
    }
}
