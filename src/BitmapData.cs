/*
 * Copies a texture's size and pixels once, then answers colour lookups with coordinates clamped to
 * the image edges.
 */
using UnityEngine;


public class BitmapData {
	
	public int height;
	public int width;
	
	private Color[] pixels;
	
	
	//Constructor Start
	public BitmapData(Texture2D texture) {
		height = texture.height;
		width = texture.width;
		pixels = texture.GetPixels();
	}
	//Constructor End
	
	
	
	public Color getPixelColor(int x, int y) {
		if (x >= width) {
			x = width - 1;
		} 
		
		if (y >= height) {
			y = height - 1;
		} 
		
		if (x < 0) {
			x = 0;
		} 
		
		if (y < 0) {
			y = 0;
		} 
		
		// Pixels are stored row by row, so (2,1) in a 4-wide image reads index 6.
		return pixels[y * width + x];
	} 
	
	
	
}
