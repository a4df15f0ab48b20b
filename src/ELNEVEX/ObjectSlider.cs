/*
 * Moves this transform back and forth between pos_start and pos_stop: wait _pauseA, travel
 * _movingTime, wait _pauseB, travel back. Position is recomputed from the level clock each physics
 * step.
 */
using UnityEngine;
namespace ELNEVEX {
	public class ObjectSlider : MonoBehaviour {
		public float offset = 1.0f;
		public float ciclePos = -1f;
		public float _startTimeOffset = 0f;
		
		public float _movingTime = 1.0f;
		
		public float _pauseA = 0.0f;
		public float _pauseB = 0.0f;
		
		private float startOffset = 0f;
		public bool running = true;
		
		[System.NonSerialized]
		public float vertForce = 0;
		[System.NonSerialized]
		public float horizForce = 0;
		
		public float fullCycle;
		
		public Transform pos_start;
		public Transform pos_stop;
		
		
		void FixedUpdate() {
			float clock = Time.timeSinceLevelLoad;
			
			fullCycle = _pauseA + _movingTime + _pauseB + _movingTime;
			
			// While stopped, startOffset tracks the clock, freezing ciclePos; on resume the cycle
			// continues from that frozen point.
			if(!running)
				startOffset = clock;
			
			ciclePos = (clock - _startTimeOffset - startOffset) % fullCycle;
			
			
			// C# float % keeps the dividend's sign, so a large _startTimeOffset gives negatives:
			// -1 % 6 = -1, shifted to 5.
			if(ciclePos < 0) {
				ciclePos += fullCycle;
			}
			
			
			Vector3 position = transform.position;
			
			if(ciclePos < _pauseA) {
				
				position =	pos_start.position;
				
			} else if(ciclePos < _pauseA + _movingTime) {
				
				// Example: pauses of 1 and moving time 2 give fullCycle 6; ciclePos 2 gives
				// progress 0.5, halfway. The durations need a positive sum, or the remainder
				// becomes NaN.
				float moveProgress = (ciclePos - _pauseA) / _movingTime;
				position = Vector3.Lerp( pos_start.position, pos_stop.position, moveProgress);
				
			} else if(ciclePos < _pauseA + _movingTime + _pauseB) {
				
				position	=	pos_stop.position;
				
			} else {
				float moveProgress = (ciclePos - (_pauseA + _movingTime + _pauseB)) / _movingTime;
				position	=	Vector3.Lerp( pos_stop.position, pos_start.position, moveProgress);
			}
			
			transform.position = position;
		}
	}
	
}
