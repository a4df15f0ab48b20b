/*
 * Unit tests for the shared utilities: save folder layout, colour-tag stripping, heading, byte
 * packing, bit setting, byte quantisation, hashes, name and e-mail checks, the ring buffer, list
 * shuffling and the analytics user event. Test parallelization is turned off for the assembly
 * because tests share the engine's static state, the analytics queue, Console.Out and the HOME
 * variable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ELNEVEX;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilsTests {
	[Fact]
	public void SavegameDirMakesReplayAndLevelsFolders() {
		// HOME is pointed at a fresh temporary folder with a Documents subfolder and is restored
		// in finally, so later tests see the real value.
		string home = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(home + "/Documents");
		string old = Environment.GetEnvironmentVariable("HOME");
		Environment.SetEnvironmentVariable("HOME", home);
		try {
			string dir = Utils.getSavegameDir();
			Assert.Equal(home + "/Documents/Northwind Studio/ELNEVEX", dir);
			Assert.True(Directory.Exists(dir + "/replay"));
			Assert.True(Directory.Exists(dir + "/levels"));
		} finally {
			Environment.SetEnvironmentVariable("HOME", old);
		}
	}

	[Fact]
	public void StringsBitsAndBytes() {
		Assert.Equal("Red team wins", Utils.getUncoloredString("<color=#cc3431>Red team</color> wins"));
		// A color tag without its closing '>' is left in the text, while the closing tag is still
		// removed.
		Assert.Equal("Red <color=red team", Utils.getUncoloredString("Red <color=red team</color>"));
		// The heading is 90 for +x and 0 for +z.
		Assert.Equal(90, Utils.computeActorHeading(new Vector3(2, 0, 0)), 3);
		Assert.Equal(0, Utils.computeActorHeading(new Vector3(0, 0, 5)), 3);

		// The fourth byte lands in the top bits: 200 sets the sign bit, so the packed int is
		// negative, and unpacking it as a uint gives all four bytes back in order.
		int packed = Utils.packBytes(1, 2, 3, 200);
		Assert.True(packed < 0);
		Utils.unpackBytes((uint)packed, out byte b1, out byte b2, out byte b3, out byte b4);
		Assert.Equal(new byte[] { 1, 2, 3, 200 }, new[] { b1, b2, b3, b4 });

		byte b = 0;
		Utils.setBit(ref b, 3, true);
		Assert.Equal(8, b);
		Assert.True(Utils.isBitSet(b, 3));
		Utils.setBit(ref b, 3, false);
		Assert.False(Utils.isBitSet(b, 3));

		// The 0 to 10 range is spread over 0 to 255, so 5 becomes 127 and 255 maps back to 10; 0
		// must survive the round trip.
		Assert.Equal(127, Utils.float2byte(5, 0, 10));
		Assert.Equal(10, Utils.byte2float(255, 0, 10), 4);
		Assert.Equal(0, Utils.byte2float(Utils.float2byte(0, 0, 10), 0, 10), 4);
	}

	[Fact]
	public void HashesInHex() {
		// The expected values are the SHA-1 and MD5 digests of "abc" written as lowercase hex.
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Utils.CreateSha1Hash("abc"));
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	[Fact]
	public void NameAndEmailValidation() {
		Assert.True(Utils.isUsernameValid("[NW] Drunk_Fighter-2.0"));
		Assert.False(Utils.isUsernameValid(" Drunk"));
		Assert.False(Utils.isUsernameValid("Drunk!"));
		Assert.True(Utils._isEmailValid("fighter@studio.example"));
		Assert.False(Utils._isEmailValid("fighter@"));
		Assert.False(Utils._isEmailValid(""));
	}

	[Fact]
	public void RingBufferPopsOldestFirstAfterOverwrite() {
		// With capacity 3, pushing four values overwrites the oldest, so the pops return 2, 3 and
		// 4.
		RingBuffer<int> ring = new RingBuffer<int>(3);
		ring.push(1);
		Assert.Equal(1, ring.pop());
		foreach (int i in new[] { 1, 2, 3, 4 }) ring.push(i);
		Assert.Equal(new[] { 2, 3, 4 }, new[] { ring.pop(), ring.pop(), ring.pop() });
	}

	[Fact]
	public void ShuffleKeepsTheItems() {
		List<int> list = new List<int>();
		for (int i = 0; i < 50; i++) list.Add(i);
		list.Shuffle();
		// The shuffled list must differ from sorted order and still hold the same 50 numbers.
		Assert.NotEqual(new SortedSet<int>(list), list);
		list.Sort();
		for (int i = 0; i < 50; i++) Assert.Equal(i, list[i]);
	}

	[Fact]
	public void NewUserQueuesOnlyTheFieldsGiven() {
		int before = GA_Queue.items.Count;
		// With gender Unknown, birth year 0 and friend count 0, only the friend count is queued,
		// as the string "0".
		new GA_User().NewUser(GA_User.Gender.Unknown, 0, 0);
		Hashtable fields = GA_Queue.items[before].fields;
		Assert.Equal(GA_Submit.CategoryType.GA_User, GA_Queue.items[before].category);
		Assert.Single(fields);
		Assert.Equal("0", fields[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count]]);

		// A known gender is stored as one char and the birth year as a string; a null friend count
		// is left out.
		new GA_User().NewUser(GA_User.Gender.Female, 1990, null);
		fields = GA_Queue.items[before + 1].fields;
		Assert.Equal('F', fields[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender]]);
		Assert.Equal("1990", fields[GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year]]);
		Assert.Equal(2, fields.Count);

		// When nothing is given, no event is queued and "No data to send" is printed instead.
		string output = Run.Output(() => new GA_User().NewUser(GA_User.Gender.Unknown, null, null));
		Assert.Equal(before + 2, GA_Queue.items.Count);
		Assert.Contains("No data to send", output);
	}
}
