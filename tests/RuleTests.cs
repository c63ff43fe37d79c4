/*
 * Unit tests for gesture record decoding, key combo descriptions and equality, key lookup and XML
 * attribute parsing with fallbacks. Records are hand-built as byte arrays by record(). next()
 * decodes one record and checks both the event's type and the number of bytes it consumed. Each
 * test builds its own inputs and shares no state.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using NorriTro;
using Xunit;

/// <summary>
/// The rules that gesture decoding and the settings rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Packs fields in order. A float takes 4 bytes and a short takes 2, both in machine byte order
    /// through BitConverter. Any other value becomes one byte through Convert.ToByte, which throws
    /// outside 0 to 255. For example, record(11, 40) yields two bytes.
    /// </summary>
    static byte[] record(params object[] fields)
    {
        List<byte> data = new List<byte>();
        foreach (object field in fields) {
            if (field is float) data.AddRange(BitConverter.GetBytes((float)field));
            else if (field is short) data.AddRange(BitConverter.GetBytes((short)field));
            else data.Add(Convert.ToByte(field));
        }
        return data.ToArray();
    }

    /// <summary>
    /// Asserting the offset after decoding catches a decoder that reads too few or too many bytes,
    /// not just one that builds the wrong event type.
    /// </summary>
    static T next<T>(byte[] data, ref int offset, int size) where T : NorriTroEvent
    {
        int start = offset;
        T e = Assert.IsType<T>(NorriTroEvent.createEventTag(data, ref offset));
        Assert.Equal(start + size, offset);
        return e;
    }

    [Fact]
    public void createEventTagReadsEachRecordsFields()
    {
        // Each record starts with its tag byte (3, 6 through 12). Sizes: pan is 1+1+2+2+4+4 = 14,
        // pinch and rotation are 1+1+4+4 = 10, swipe is 3, down-up is 1+1+4 = 6, and key up and
        // key down are 2.
        byte[] data = record(
            3,
            6, 0xfe, (short)16, (short)-10, 1.5f, -2f,
            7, 1, 1.25f, 0.5f,
            8, 3, 8,
            9, 2, 0.75f, -1f,
            10, 2, 0.125f,
            11, 40,
            12, 255);
        int offset = 0;
        Assert.Equal(NorriTroEvent.RButtonDown, next<NorriTroEvent>(data, ref offset, 1).type);
        NorriTroEventPan pan = next<NorriTroEventPan>(data, ref offset, 14);
        // The byte 0xfe after the pan tag comes back as numFinger -2, so that field is read as a
        // signed byte.
        Assert.Equal(new object[] { NorriTroEvent.Pan, -2, 16, -10, 1.5f, -2f },
            new object[] { pan.type, pan.numFinger, pan.translationX, pan.translationY, pan.velocityX, pan.velocityY });
        NorriTroEventPinch pinch = next<NorriTroEventPinch>(data, ref offset, 10);
        Assert.Equal(new object[] { NorriTroEvent.Pinch, (byte)1, 1.25f, 0.5f }, new object[] { pinch.type, pinch.state, pinch.scale, pinch.velocity });
        NorriTroEventSwipe swipe = next<NorriTroEventSwipe>(data, ref offset, 3);
        Assert.Equal(new object[] { NorriTroEvent.Swipe, 3, 8 }, new object[] { swipe.type, swipe.numFinger, swipe.direction });
        NorriTroEventRotation rotation = next<NorriTroEventRotation>(data, ref offset, 10);
        Assert.Equal(new object[] { NorriTroEvent.Rotation, (byte)2, 0.75f, -1f }, new object[] { rotation.type, rotation.state, rotation.rotation, rotation.velocity });
        NorriTroEventDownUp downUp = next<NorriTroEventDownUp>(data, ref offset, 6);
        Assert.Equal(new object[] { NorriTroEvent.DownUp, 2, 0.125f }, new object[] { downUp.type, downUp.numFinger, downUp.delay });
        Assert.Equal(40, next<NorriTroEventKeyUp>(data, ref offset, 2).keyIndex);
        Assert.Equal(255, next<NorriTroEventKeyDown>(data, ref offset, 2).keyIndex);

        offset = 0;
        // Skipping 4 records passes the 1-byte tag, the 14-byte pan, the 10-byte pinch and the
        // 3-byte swipe, landing at 28.
        Assert.True(NorriTroEvent.skipEventTag(data, ref offset, 4));
        Assert.Equal(1 + 14 + 10 + 3, offset);
    }

    [Fact]
    public void anUnknownTagOrARecordCutShortGivesNothing()
    {
        int offset = 0;
        // Tag 0x20 is unknown, so nothing is built and the offset does not move.
        Assert.Null(NorriTroEvent.createEventTag(record(0x20), ref offset));
        Assert.Equal(0, offset);
        // The first tag is known, but the skip fails on the unknown second one, and the offset is
        // back at 0 rather than 1.
        Assert.False(NorriTroEvent.skipEventTag(record(1, 0x20), ref offset, 2));
        Assert.Equal(0, offset);
        // This pinch record has 9 bytes where 10 are needed, so it counts as cut short.
        Assert.Null(NorriTroEvent.createEventTag(record(7, 1, 1f, 0, 0, 0), ref offset));
        offset = 0;
        // A pan tag with no body makes the skip fail.
        Assert.False(NorriTroEvent.skipEventTag(record(1, 6), ref offset, 3));
    }

    [Fact]
    public void comboItemDescribesItsKeyAndModifiers()
    {
        Assert.Equal("None", new ComboItem().getDescription());
        Assert.Equal("Standard", ComboItem.presetAplItems[0].getDescription());
        Assert.Equal("Ctrl+Alt+A", new ComboItem(null, vk.VK_A, true, true, false, false, false).getDescription());
        Assert.Equal("A", new ComboItem(null, vk.VK_A, false, false, false, false, true).getDescription());
        Assert.Equal("[L]Shift+Windows+Left", new ComboItem(null, vk.VK_LEFT, false, false, true, true, true).getDescription());
        // With no key, only the modifier names are joined.
        Assert.Equal("Ctrl+Windows", new ComboItem(null, vk.VK_None, true, false, false, true, false).getDescription());
        // An unknown key code gives an empty description.
        Assert.Equal("", new ComboItem(null, (vk)0x99, false, false, false, false, false).getDescription());
    }

    [Fact]
    public void comboItemsAreEqualByKeyAndFlagsAlone()
    {
        // The text differs from preset 7, yet the items are equal, so Equals ignores the text.
        // Setting bLock below breaks equality, so bLock takes part in the comparison.
        ComboItem flip = new ComboItem("other text", vk.VK_TAB, true, false, false, true, false);
        Assert.True(flip.Equals(ComboItem.presetItems[7]));
        Assert.True(flip.Equals(ComboItem.presetItems8[7]));
        flip.bLock = true;
        Assert.False(flip.Equals(ComboItem.presetItems[7]));
        Assert.False(ComboItem.presetItems[0].Equals(null));
    }

    [Fact]
    public void keyInfoFindsKeysByCodeAndTellsTheKeypadEnterApart()
    {
        Assert.Equal(0, KeyInfo.getIndex(vk.VK_None));
        // Return and separator both mean Enter but keep separate indexes, so the keypad key can be
        // told apart.
        Assert.NotEqual(KeyInfo.getIndex(vk.VK_RETURN), KeyInfo.getIndex(vk.VK_SEPARATOR));
        Assert.Equal("Enter(10key)", KeyInfo.getStringFromKeyCode(vk.VK_SEPARATOR));
        // A code not in the table gives index -1 and an empty name.
        Assert.Equal(-1, KeyInfo.getIndex((vk)0x99));
        Assert.Equal("", KeyInfo.getStringFromKeyCode((vk)0x99));
    }

    [Fact]
    public void xmlParserFallsBackToTheDefault()
    {
        XmlDocument doc = new XmlDocument();
        // Each attribute exercises one parse path: plain integer, non-integer, hex without a
        // prefix, invalid hex, and bool.
        doc.LoadXml("<level speed='12' pan='8.5' keycode='1b' bad='zz' reverse='True' />");
        XmlElement element = doc.DocumentElement;
        Assert.Equal(12, XmlParser.getAttributeInt(element, "speed", 8));
        // "8.5" does not parse as an int, so the default 8 is returned rather than a truncated
        // value.
        Assert.Equal(8, XmlParser.getAttributeInt(element, "pan", 8));
        Assert.Equal(8, XmlParser.getAttributeInt(element, "missing", 8));
        Assert.Equal(0x1b, XmlParser.getAttributeHexInt(element, "keycode", 0));
        Assert.Equal(0xFFFFFF, XmlParser.getAttributeHexInt(element, "bad", 0xFFFFFF));
        Assert.True(XmlParser.getAttributeBool(element, "reverse"));
        // A missing bool attribute reads as false.
        Assert.False(XmlParser.getAttributeBool(element, "missing"));
    }
}
