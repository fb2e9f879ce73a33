/*
 * Drags one tile with a mouse joint. startDragging attaches the joint, move updates its target
 * while dragging, and stopDragging removes it and clears the tile's picked flag. stopDragging
 * therefore needs a tile set by an earlier startDragging.
 */
namespace WordGame {
	using FarseerPhysics.Dynamics.Joints;
	using FarseerPhysics.Dynamics;
	using Microsoft.Xna.Framework;

	public class FingerDragJoint {

		private World world;
		public FixedMouseJoint fixedMouseJoint {
			get;
			set;
		}
		public LetterTile letterTile {
			get;
			set;
		}
		public bool Dragging {
			get;
			set;
		}
		public FingerDragJoint(World world) {
			this.world = world;
		}

		public void move(Vector2 target) {
			if (Dragging) {
				fixedMouseJoint.WorldAnchorB = target;
			}
		}

		public void startDragging(LetterTile letterTile, Vector2 targetPosition) {
			Dragging = true;
			this.letterTile = letterTile;
			// The joint's target starts at the tile's own position, and its force limit scales
			// with mass: 1000 × 0.01 = 10 for tiles made by createLetter.
			fixedMouseJoint = new FixedMouseJoint(letterTile.tile.Body, letterTile.tile.Body.Position);
			fixedMouseJoint.Frequency = 6f;
			fixedMouseJoint.MaxForce = 1000f *letterTile.tile.Body.Mass;
			
			world.AddJoint(fixedMouseJoint);
			letterTile.tile.Body.Awake = true;
		}

		public void stopDragging() {
			Dragging = false;
			letterTile.isPicked = false;
			if(fixedMouseJoint != null)
				world.RemoveJoint(fixedMouseJoint);
			
			fixedMouseJoint = null;
		}
	}
}
