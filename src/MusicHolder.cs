/*
 * Plays a list of Resources audio clips on one AudioSource while it is active. When nothing is
 * playing, it starts a clip reached by stepping forward a random number of nodes through a linked
 * list, wrapping back to the head.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 

public class MusicHolder  {
	AudioSource audioSource;
	LinkedListNode<AudioClip> currentClip;
	int count;
	bool active;
	System.Random random;

	public MusicHolder(string[] names, AudioSource audioSource) {
		// Seeded from the current millisecond, so there are at most 1000 distinct shuffle
		// sequences.
		random = new System.Random(DateTime.UtcNow.Millisecond);
		currentClip = Load(names).First;
		this.audioSource = audioSource;
	}

	public void Stop() {
		active = false;
		// Stopping also clears `active`, so Update will not restart playback.
		audioSource.Stop();
	}

	public void Play() {
		active = true;
	}

	public void Update() {
		if (active) {
			Refresh();
		}
	}

	void Refresh() {
		if (audioSource.clip == null || !audioSource.isPlaying) {
			// The limit is redrawn from [0, count) on every iteration; zero steps can replay the
			// same clip.
			for (int i = 0; i < random.Next(0, count); i++) {
				currentClip = currentClip.Next == null ? FirstNode() : currentClip.Next;
			}
			audioSource.clip = currentClip.Value;
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Walks back to the head and leaves currentClip there as well.
	/// </summary>
	LinkedListNode<AudioClip> FirstNode() {
		while (currentClip.Previous != null) {
			currentClip = currentClip.Previous;
		}
		return currentClip;
	}

	LinkedList<AudioClip> Load(string[] list) {
		LinkedList<AudioClip> result = new LinkedList<AudioClip>();
		foreach (var item in list) {
			count++;
			// A path that doesn't load as an AudioClip adds a null node but is still counted.
			result.AddLast(Resources.Load(item) as AudioClip);
		}
		return result;
	}
}
