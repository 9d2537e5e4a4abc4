/*
 * Wraps a particle-system controller as a sprite. The location callers see is kept apart from the
 * position handed to the base sprite, which receives the stored location plus an emitter offset.
 * Setting Location or EmitterLocation recomputes that sum, so the two can be set in either order.
 * Width and Height are plain stored values that bound the emitter offset. The natural size is the
 * controller's actual size rounded to whole numbers, and Play and Stop pass straight to the
 * controller.
 */
using System;
using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites {
	public class ParticleSystem : Sprite, IParticleSystem {
		/// <summary>
		/// Same controller object the base constructor receives; kept here for its size and
		/// playback calls.
		/// </summary>
		private IParticleSystemController _particleSystemController;
		/// <summary>
		/// Offset of the emitter inside the system's own box; it starts at (0,0), so the base
		/// location equals _location until an offset is set.
		/// </summary>
		private Point _emitterLocation;
		/// <summary>
		/// Location reported to callers, while the base sprite holds _location + _emitterLocation.
		/// </summary>
		private Point _location;

		public ParticleSystem(string mediaName, ISprite parentSprite, IParticleSystemController particleSystem, ILayoutManager layoutManager, TweenFactory tweenFactory, StateManager stateManager)
			: base(mediaName, parentSprite, particleSystem, layoutManager, tweenFactory, stateManager) {
			Initialize(particleSystem);
		}

		public ParticleSystem(ISprite parentSprite, IParticleSystemController particleSystem, ILayoutManager layoutManager, TweenFactory tweenFactory, StateManager stateManager)
			: base(typeof(ParticleSystem).Name, parentSprite, particleSystem, layoutManager, tweenFactory, stateManager) {
			Initialize(particleSystem);
		}

		private void Initialize(IParticleSystemController particleSystem) {
			_particleSystemController = particleSystem;
			_emitterLocation = new Point(0, 0);
		}

		#region IParticleSystem Members

		public Point EmitterLocation {
			get { return _emitterLocation; }
			set {
				// The bounds are (0,0) to the current Width and Height: with Width 100 and Height
				// 50, an offset of (120, 10) throws and leaves the old offset in place.
				if (!new Rect(0, 0, Width, Height).Contains(value)) {
					throw new ArgumentException("EmitterLocation must be within the bounds of the ParticleSystem.");
				}
				_emitterLocation = value;
				base.Location = _location + value;
			}
		}

		#endregion

		#region IVisibleComponent Members

		public override Point Location {
			get { return _location; }
			set {
				_location = value;
				// With Location (10,20) and emitter (5,5), the base is placed at (15,25) while
				// this getter still returns (10,20).
				base.Location = _location + _emitterLocation;
			}
		}

		#endregion

		#region ISprite Members

		public override double Width {
			get;
			set;
		}

		public override double Height {
			get;
			set;
		}

		/// <summary>
		/// Convert.ToInt32 rounds to the nearest whole number, with halves going to the even
		/// neighbour, so 12.5 gives 12.
		/// </summary>
		public override int NaturalWidth {
			get { return Convert.ToInt32(_particleSystemController.ActualWidth); }
		}

		public override int NaturalHeight {
			get { return Convert.ToInt32(_particleSystemController.ActualHeight); }
		}

		public void Play() {
			_particleSystemController.Play();
		}

		public void Stop() {
			_particleSystemController.Stop();
		}

		#endregion

		public override SpriteType SpriteType {
			get { return SpriteType.ParticleSystem; }
		}
	}
}
