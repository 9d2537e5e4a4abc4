/*
 * Links a base placement indicator to a placeholder object in the scene and keys it by that
 * object's position. After its second Update it hides the placeholder unless the slot has been
 * marked occupied by then, and from that point it does no further work. A click on a free slot is
 * raised on the event bus as a placement-indicator click that carries this indicator, with a null
 * sender.
 */
using System.Collections.Generic;
using Lanvania.Mercury;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Common.Extensions;
using UnityEngine;

public class JungleHabitatPlacementIndicator : PlacementIndicator, IJungleHabitatPlacementIndicator
{
    private readonly GameObject _staticGameObject;
    private int _frameCount;
    private bool _finished;

    public JungleHabitatPlacementIndicator(GameObject staticGameObject,
                                           Collider collider,
                                           Transform transfrom,
                                           IEnumerable<Renderer> renderers,
                                           IPlacement placement,
                                           PlaceableType placeableType,
                                           IEventBus eventBus)
        : base(collider, transfrom, renderers, placement, placeableType, eventBus)
    {
        _staticGameObject = staticGameObject;

        if(staticGameObject != null)
        {
            // The key joins x, y and z as text with no separator, so a position of (1, 2.5, 3)
            // gives "12.53"; with no static object the key stays null.
            PositionKey = string.Empty + staticGameObject.transform.position.x + staticGameObject.transform.position.y + staticGameObject.transform.position.z;
        }
    }

    public GameObject StaticObject
    {
        get { return _staticGameObject; }
    }
    
    public string PositionKey { get; private set; }

    public override void Update()
    {
        if(_finished)
        {
            return;
        }

        // we need to disable the place holers after our detection frame
        _frameCount++;
        // The first Update only counts. On the second, with the count at 2, occupancy is read
        // once, so anything that marks this slot occupied must do so before then.
        if(_frameCount > 1)
        {
            if(!_occupied)
            {
                // hide the indicator
                _staticGameObject.SetActive(false);
            }
            _finished = true;
        }
    }

    public override void OnClick()
    {
        if(!_occupied)
        {
            _eventBus.OnPlacementIndicatorClicked.RaiseEvent(null, new PlacementIndicatorClickedArgs(this));
        }
    }
}
