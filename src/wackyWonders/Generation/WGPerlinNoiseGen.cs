/*
 * Builds a width × height map of layered Perlin noise, normalized to 0..1. Each octave samples
 * Unity's Perlin noise at its own random offset. From one octave to the next the frequency grows
 * by lacunarity and the weight shrinks by persistance. The summed values are then rescaled by the
 * map's own minimum and maximum.
 */
using UnityEngine;
using System;

namespace wackyWonders.Generation
{
	public class WGPerlinNoiseGen
	{
		public static float[,] DoGenerate(int width, int height, float scale,int octave, float persistance, float lacunarity, ref System.Random rand, Vector2 preOffset)
		{
			// offset to another noise position
			Vector2[] octaveOffsets = new Vector2[octave];
			for (int i=0;i<octave;i++)
			{
				// rand is drawn twice per octave, so the same seed and arguments give the same
				// map.
				float nextFloatX = rand.Next(-100000,100000) + preOffset.x;
				float nextFloatY = rand.Next(-100000,100000) + preOffset.y;
				octaveOffsets[i] = new Vector2(nextFloatX,nextFloatY);
			}

			float halfWidth = width*0.5f;
			float halfHeight = height*0.5f;

			float[,] noiseMap = new float[width,height];
			float noiseMax = float.MinValue;
			float noiseMin = float.MaxValue;
			for (int i = 0; i < width; i++)
			{
				for (int j = 0;j < height; j++)
				{
					float noiseVal = 0;
					
					float amplitude = 1;
					float frequency = 1;
					
					for(int mIndex = 0; mIndex < octave; mIndex++)
					{
						// 增加octave[index]之后才有随机性，不然整体性必然一致
						float sampleX = (i-halfWidth)/scale * frequency + octaveOffsets[mIndex].x;
						float sampleY = (j-halfHeight)/scale * frequency + octaveOffsets[mIndex].y;
						
						// Each sample is remapped from 0..1 to −1..1 so that octaves can cancel.
						// With persistance 0.5 and lacunarity 2, the octaves weigh 1, 0.5 and 0.25
						// at frequencies 1, 2 and 4.
						var noise = Mathf.PerlinNoise(sampleX, sampleY)*2-1;

						noiseVal += noise * amplitude;

						// 递减，越往后振幅越小
						amplitude *= persistance;
						// 递加，放大数据
						frequency *= lacunarity;
					}

					if (noiseVal > noiseMax)
					{
						noiseMax = noiseVal;
					}
					if (noiseVal < noiseMin)
					{
						noiseMin = noiseVal;
					}
					noiseMap[i,j] = noiseVal;
				}
			}

			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					// The lowest value becomes 0 and the highest becomes 1, and a map that holds
					// one value throughout comes out as all 0.
					noiseMap[i,j] = Mathf.InverseLerp(noiseMin,noiseMax,noiseMap[i,j]);
				}
			}

			return noiseMap;
		}
	}
}
