/*
 * Holds a length/value pair of ints, and a CPU-side copy of a texture's pixels that can be sampled
 * with clamped coordinates.
 */
using UnityEngine;

 

struct BitString
{
    int _lenVal;

    public int len
    {
        get { return _lenVal; }
        set { _lenVal = value; }
    }

    int _valVal;

    public int val
    {
        get { return _valVal; }
        set { _valVal = value; }
    }

}

class BitmapData{
	public int height;
	public int width;
	Color[] pixels;
	
	public BitmapData( Texture2D texture ){
		height = texture.height;
		width  = texture.width;
		pixels = texture.GetPixels();
	}
	
	/// <summary>
	/// Clamps out-of-range coordinates to the nearest edge before indexing the row-major array; for
	/// width 4, (5,-2) becomes (3,0), which is index 3.
	/// </summary>
	public Color getPixelColor( int x, int y ){
		
		if( x >= width ){
			x = width-1;
		}
		
		if( y >= height ){
			y = height-1;
		}
		
		if( x < 0 ){
			x = 0;
		}
		
		if( y < 0 ){
			y = 0;
		}
		
		return pixels[ y*width + x ];
	}
	
	
}
