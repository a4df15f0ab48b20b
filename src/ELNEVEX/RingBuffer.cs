/*
 * Fixed-capacity circular buffer: push writes at writePos and, once full, moves readPos forward so
 * the oldest element is overwritten, while pop hands elements back oldest first.
 */
namespace ELNEVEX {
	public class RingBuffer<T> {

	    public T[] data;
		public int writePos = 0;
		public int readPos = 0;
		public int avail = 0;

		
		public RingBuffer( int size ) {
            data = new T[size];
		}

		// aka capacity
		public int size {
			get { return data.Length; }
		}

		public void push( T b ) {
		    data[writePos] = b;
			// When the buffer is full, avail stays at capacity and the read position skips the
			// slot that was just overwritten.
			if( avail < data.Length ) avail++;
			else readPos = (readPos+1) % data.Length;
			writePos = (writePos+1) % data.Length;
		}
		
		public T pop() {			
			T b = data[readPos];
				avail--;
				readPos = (readPos+1) % data.Length;
				return b;
			}
		}
	}
