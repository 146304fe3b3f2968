// Stands in for the BloomFilter library (BloomFilter.Filter<T>: a Bloom filter sized for a capacity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace BloomFilter
{
	/// <summary>
	/// A Bloom filter: Contains is true for every item added and, for an item never added, false
	/// except for a false-positive rate of about 0.1% while no more than capacity items are added.
	/// </summary>
	public class Filter<T>
	{
		private const double ErrorRate = 0.001;

		private readonly BitArray m_bits;
		private readonly int m_bitCount;
		private readonly int m_hashCount;

		public Filter(int capacity)
		{
			if (capacity < 1)
			{
				throw new ArgumentOutOfRangeException("capacity", "capacity must be > 0");
			}

			// m = -n ln p / (ln 2)^2 bits and k = (m / n) ln 2 hash functions.
			double bits = Math.Ceiling(-capacity * Math.Log(ErrorRate) / (Math.Log(2) * Math.Log(2)));
			m_bitCount = (int)Math.Min(bits, int.MaxValue - 64);
			m_hashCount = Math.Max(1, (int)Math.Round((double)m_bitCount / capacity * Math.Log(2)));
			m_bits = new BitArray(m_bitCount);
		}

		public void Add(T item)
		{
			uint h1, h2;
			Hash(item, out h1, out h2);
			for (int i = 0; i < m_hashCount; i++)
			{
				m_bits[Index(h1, h2, i)] = true;
			}
		}

		public bool Contains(T item)
		{
			uint h1, h2;
			Hash(item, out h1, out h2);
			for (int i = 0; i < m_hashCount; i++)
			{
				if (!m_bits[Index(h1, h2, i)])
				{
					return false;
				}
			}
			return true;
		}

		// Double hashing: the i-th position is h1 + i * h2 modulo the bit count.
		private int Index(uint h1, uint h2, int i)
		{
			ulong combined = (ulong)h1 + (ulong)i * h2;
			return (int)(combined % (ulong)m_bitCount);
		}

		private static void Hash(T item, out uint h1, out uint h2)
		{
			byte[] data;
			string text = item as string;
			if (text != null)
			{
				data = Encoding.UTF8.GetBytes(text);
			}
			else if (item == null)
			{
				data = new byte[0];
			}
			else
			{
				data = BitConverter.GetBytes(EqualityComparer<T>.Default.GetHashCode(item));
			}

			// Two FNV-1a hashes with different offsets, the second forced odd so the probe
			// positions differ.
			h1 = 2166136261u;
			h2 = 84696351u;
			foreach (byte b in data)
			{
				h1 = (h1 ^ b) * 16777619u;
				h2 = (h2 ^ b) * 16777619u;
			}
			h2 = Mix(h2) | 1u;
		}

		private static uint Mix(uint h)
		{
			h ^= h >> 16;
			h *= 0x85ebca6bu;
			h ^= h >> 13;
			h *= 0xc2b2ae35u;
			h ^= h >> 16;
			return h;
		}
	}
}
