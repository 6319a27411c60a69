/*
 * Random helpers sharing one generator, locked around each draw so threads never use it
 * concurrently.
 */
using System;

class ThreadSafeRandom
{
    private static Random _rand = new Random();
    public static int Next()
    {
        lock (_rand)
        {
            return _rand.Next();
        }
    }

    public static int Range(int min, int max)
    {
        if (max == min) return min;
        // The result lies from min up to but not including max.
        return Next() % (max - min) + min;
    }

    public static float Range(float min, float max)
    {
        return (max - min) * Range0_1() + min;
    }

    public static float Range0_1()
    {
        double r;
        lock (_rand)
        {
            r = _rand.NextDouble();
        }
        return (float)r;
    }
}
