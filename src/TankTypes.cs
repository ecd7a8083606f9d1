/*
 * Registers custom Photon serializers for TankCoreData, TankGameData, Prop and BirthPoint as
 * fixed-size byte layouts. Each serializer fills a static scratch buffer field by field, writes
 * the whole buffer and returns its length. Each deserializer reads the stream into the same buffer
 * with ReadInto and takes the fields back in the same order. Byte fields use the local one-byte
 * helpers, and other fields use Photon's Protocol overloads. Each buffer is locked for the whole
 * pass because every call for that type shares it.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;

public static class TankTypes {
    /// <summary>
    /// Each buffer's length is the wire size of its type and must cover the bytes its serializer
    /// writes. For Prop, two single bytes plus three 4-byte floats give 14.
    /// </summary>
    private static readonly byte[] MemTankData = new byte[47];
    private static readonly byte[] MemGameData = new byte[34];
    private static readonly byte[] MemBirthPoint = new byte[32];
    private static readonly byte[] MemProp = new byte[14];

    /// <summary>
    /// Each call binds a type to a type code and its serializer pair. The codes and layouts must be
    /// identical on every peer that exchanges these types, and this should run before any of them
    /// is sent or received.
    /// </summary>
    public static void Register() {
        PhotonPeer.RegisterType(typeof(TankCoreData), (byte)85, (SerializeStreamMethod)SerializeTankCoreData, (DeserializeStreamMethod)DeserializeTankCoreData);
        PhotonPeer.RegisterType(typeof(TankGameData), (byte)89, (SerializeStreamMethod)SerializeTankGameData, (DeserializeStreamMethod)DeserializeTankGameData);
        PhotonPeer.RegisterType(typeof(Prop), (byte)88, (SerializeStreamMethod)SerializeProp, (DeserializeStreamMethod)DeserializeProp);
        PhotonPeer.RegisterType(typeof(BirthPoint), (byte)90, (SerializeStreamMethod)SerializeBirthPoint, (DeserializeStreamMethod)DeserializeBirthPoint);
    }

    /// <summary>
    /// The field order here defines the wire layout and must stay in step with
    /// DeserializeTankCoreData. Inserting, removing or resizing a field shifts every later offset.
    /// </summary>
    private static short SerializeTankCoreData(StreamBuffer outStream, object customobject) {
        TankCoreData tankCoreData = (TankCoreData)customobject;
        lock (MemTankData) {
            byte[] memTankData = MemTankData;
            int targetOffset = 0;
            // targetOffset advances by the width of each value written.
            Protocol.Serialize(tankCoreData.ActorNr, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.AttackerActorNr, memTankData, ref targetOffset);
            // The local Serialize and Deserialize take only a byte, so these counters are
            // single-byte fields.
            Serialize(tankCoreData.KillCount, memTankData, ref targetOffset);
            Serialize(tankCoreData.ContinuousKillCount, memTankData, ref targetOffset);
            Serialize(tankCoreData.DieCount, memTankData, ref targetOffset);
            Serialize(tankCoreData.AssistCount, memTankData, ref targetOffset);
            Serialize(tankCoreData.Star, memTankData, ref targetOffset);
            Serialize(tankCoreData.Score, memTankData, ref targetOffset);
            Serialize(tankCoreData.ReviveLeftTime, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.HP, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.TotalHP, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.Damage, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.TotalDamage, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.MaxSpeed, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.ReloadInterval, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.UpdateTimestamp, memTankData, ref targetOffset);
            Protocol.Serialize(tankCoreData.BornTime, memTankData, ref targetOffset);
            // The full buffer length is written and reported whatever offset was reached, so every
            // payload for this type is 47 bytes.
            outStream.Write(memTankData, 0, MemTankData.Length);
            return (short)MemTankData.Length;
        }
    }

    /// <summary>
    /// Reads the fields back in exactly the order SerializeTankCoreData wrote them. The result is
    /// created before taking the lock, and only the shared buffer use is guarded.
    /// </summary>
    private static object DeserializeTankCoreData(StreamBuffer inStream, short length) {
        TankCoreData result = new TankCoreData();
        lock (MemTankData) {
            // ReadInto zero-fills the buffer first, so a short payload leaves the later fields at
            // zero instead of values from an earlier message.
            ReadInto(inStream, MemTankData, length);
            int offset = 0;
            Protocol.Deserialize(out result.ActorNr, MemTankData, ref offset);
            Protocol.Deserialize(out result.AttackerActorNr, MemTankData, ref offset);
            Deserialize(out result.KillCount, MemTankData, ref offset);
            Deserialize(out result.ContinuousKillCount, MemTankData, ref offset);
            Deserialize(out result.DieCount, MemTankData, ref offset);
            Deserialize(out result.AssistCount, MemTankData, ref offset);
            Deserialize(out result.Star, MemTankData, ref offset);
            Deserialize(out result.Score, MemTankData, ref offset);
            Deserialize(out result.ReviveLeftTime, MemTankData, ref offset);
            Protocol.Deserialize(out result.HP, MemTankData, ref offset);
            Protocol.Deserialize(out result.TotalHP, MemTankData, ref offset);
            Protocol.Deserialize(out result.Damage, MemTankData, ref offset);
            Protocol.Deserialize(out result.TotalDamage, MemTankData, ref offset);
            Protocol.Deserialize(out result.MaxSpeed, MemTankData, ref offset);
            Protocol.Deserialize(out result.ReloadInterval, MemTankData, ref offset);
            Protocol.Deserialize(out result.UpdateTimestamp, MemTankData, ref offset);
            Protocol.Deserialize(out result.BornTime, MemTankData, ref offset);
        }
        return result;
    }

    /// <summary>
    /// Follows the same pattern over a 34-byte buffer. Byte-sized indices and flags use the local
    /// helper and the rest use Protocol overloads, in an order that must match
    /// DeserializeTankGameData.
    /// </summary>
    private static short SerializeTankGameData(StreamBuffer outStream, object customobject) {
        TankGameData tankGameData = (TankGameData)customobject;
        lock (MemGameData) {
            byte[] memGameData = MemGameData;
            int targetOffset = 0;
            Protocol.Serialize(tankGameData.ActorNr, memGameData, ref targetOffset);
            Serialize(tankGameData.TankId, memGameData, ref targetOffset);
            Serialize(tankGameData.TurretIndex, memGameData, ref targetOffset);
            Serialize(tankGameData.BarrelIndex, memGameData, ref targetOffset);
            Serialize(tankGameData.ArmorIndex, memGameData, ref targetOffset);
            Serialize(tankGameData.CoatId, memGameData, ref targetOffset);
            Serialize(tankGameData.Camp, memGameData, ref targetOffset);
            // IsAI, IsAgreeStart and IsAllLoaded go through the byte helper, so they are byte
            // fields, not bools.
            Serialize(tankGameData.IsAI, memGameData, ref targetOffset);
            Serialize(tankGameData.IsAgreeStart, memGameData, ref targetOffset);
            Serialize(tankGameData.IsAllLoaded, memGameData, ref targetOffset);
            Serialize(tankGameData.Level, memGameData, ref targetOffset);
            Protocol.Serialize(tankGameData.RandomSeed, memGameData, ref targetOffset);
            Protocol.Serialize(tankGameData.ViewId, memGameData, ref targetOffset);
            Protocol.Serialize(tankGameData.SightRange, memGameData, ref targetOffset);
            Protocol.Serialize(tankGameData.HiddenDegree, memGameData, ref targetOffset);
            Protocol.Serialize(tankGameData.AiID, memGameData, ref targetOffset);
            outStream.Write(memGameData, 0, MemGameData.Length);
            return (short)MemGameData.Length;
        }
    }

    /// <summary>
    /// Mirrors SerializeTankGameData field for field, so any layout change has to be made in both.
    /// </summary>
    private static object DeserializeTankGameData(StreamBuffer inStream, short length) {
        TankGameData result = new TankGameData();
        lock (MemGameData) {
            ReadInto(inStream, MemGameData, length);
            int offset = 0;
            Protocol.Deserialize(out result.ActorNr, MemGameData, ref offset);
            Deserialize(out result.TankId, MemGameData, ref offset);
            Deserialize(out result.TurretIndex, MemGameData, ref offset);
            Deserialize(out result.BarrelIndex, MemGameData, ref offset);
            Deserialize(out result.ArmorIndex, MemGameData, ref offset);
            Deserialize(out result.CoatId, MemGameData, ref offset);
            Deserialize(out result.Camp, MemGameData, ref offset);
            Deserialize(out result.IsAI, MemGameData, ref offset);
            Deserialize(out result.IsAgreeStart, MemGameData, ref offset);
            Deserialize(out result.IsAllLoaded, MemGameData, ref offset);
            Deserialize(out result.Level, MemGameData, ref offset);
            Protocol.Deserialize(out result.RandomSeed, MemGameData, ref offset);
            Protocol.Deserialize(out result.ViewId, MemGameData, ref offset);
            Protocol.Deserialize(out result.SightRange, MemGameData, ref offset);
            Protocol.Deserialize(out result.HiddenDegree, MemGameData, ref offset);
            Protocol.Deserialize(out result.AiID, MemGameData, ref offset);
        }
        return result;
    }

    /// <summary>
    /// Writes position and angle component by component as x, y and z, followed by the turret and
    /// barrel angles.
    /// </summary>
    private static short SerializeBirthPoint(StreamBuffer outStream, object customobject) {
        BirthPoint birthPoint = (BirthPoint)customobject;
        lock (MemBirthPoint) {
            byte[] memBirthPoint = MemBirthPoint;
            int targetOffset = 0;
            Protocol.Serialize(birthPoint.position.x, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.position.y, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.position.z, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.angle.x, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.angle.y, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.angle.z, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.turretAngle, memBirthPoint, ref targetOffset);
            Protocol.Serialize(birthPoint.barrelAngle, memBirthPoint, ref targetOffset);
            outStream.Write(memBirthPoint, 0, MemBirthPoint.Length);
            return (short)MemBirthPoint.Length;
        }
    }

    /// <summary>
    /// The two vectors are filled in locals and then assigned to result. Assigning angle last does
    /// not change the read order, which still matches SerializeBirthPoint.
    /// </summary>
    private static object DeserializeBirthPoint(StreamBuffer inStream, short length) {
        BirthPoint result = new BirthPoint();
        lock (MemBirthPoint) {
            ReadInto(inStream, MemBirthPoint, length);
            int offset = 0;
            Vector3 position = new Vector3();
            Protocol.Deserialize(out position.x, MemBirthPoint, ref offset);
            Protocol.Deserialize(out position.y, MemBirthPoint, ref offset);
            Protocol.Deserialize(out position.z, MemBirthPoint, ref offset);
            result.position = position;
            Vector3 angle = new Vector3();
            Protocol.Deserialize(out angle.x, MemBirthPoint, ref offset);
            Protocol.Deserialize(out angle.y, MemBirthPoint, ref offset);
            Protocol.Deserialize(out angle.z, MemBirthPoint, ref offset);
            Protocol.Deserialize(out result.turretAngle, MemBirthPoint, ref offset);
            Protocol.Deserialize(out result.barrelAngle, MemBirthPoint, ref offset);
            result.angle = angle;
        }
        return result;
    }

    /// <summary>
    /// Writes Id and Type as one byte each, then the position's x, y and z, filling all 14 bytes.
    /// </summary>
    private static short SerializeProp(StreamBuffer outStream, object customobject) {
        Prop prop = (Prop)customobject;
        lock (MemProp) {
            byte[] memProp = MemProp;
            int targetOffset = 0;
            Serialize(prop.Id, memProp, ref targetOffset);
            Serialize(prop.Type, memProp, ref targetOffset);
            Protocol.Serialize(prop.Position.x, memProp, ref targetOffset);
            Protocol.Serialize(prop.Position.y, memProp, ref targetOffset);
            Protocol.Serialize(prop.Position.z, memProp, ref targetOffset);
            outStream.Write(memProp, 0, MemProp.Length);
            return (short)MemProp.Length;
        }
    }

    /// <summary>
    /// Reads the fields back in SerializeProp's order. With a 10-byte payload, for example, the
    /// last four bytes stay zero and Position.z comes out as 0.
    /// </summary>
    private static object DeserializeProp(StreamBuffer inStream, short length) {
        Prop result = new Prop();
        lock (MemProp) {
            ReadInto(inStream, MemProp, length);
            int offset = 0;
            Deserialize(out result.Id, MemProp, ref offset);
            Deserialize(out result.Type, MemProp, ref offset);
            Vector3 position = new Vector3();
            Protocol.Deserialize(out position.x, MemProp, ref offset);
            Protocol.Deserialize(out position.y, MemProp, ref offset);
            Protocol.Deserialize(out position.z, MemProp, ref offset);
            result.Position = position;
        }
        return result;
    }

    /// <summary>
    /// Copies at most buffer.Length bytes of the payload and consumes the whole payload from the
    /// stream. count clamps length to the range 0 to buffer.Length. For a 14-byte buffer, a length
    /// of 20 reads 14 and skips 6, a length of 10 reads 10 and leaves the rest zero, and a negative
    /// length reads nothing.
    /// </summary>
    private static void ReadInto(StreamBuffer inStream, byte[] buffer, short length) {
        int count = Math.Min(Math.Max((int)length, 0), buffer.Length);
        // Clearing first stops a short payload from mixing with bytes left in the shared buffer by
        // the previous message.
        Array.Clear(buffer, 0, buffer.Length);
        inStream.Read(buffer, 0, count);
        if (length > count) {
            // Skipping the surplus moves the stream past this object, so the next value starts at
            // the right place.
            inStream.Position += length - count;
        }
    }

    /// <summary>
    /// Writes one byte and advances the offset by one, the same width Deserialize reads back.
    /// </summary>
    private static void Serialize(byte value, byte[] target, ref int targetOffset) {
        target[targetOffset++] = value;
    }

    /// <summary>
    /// Reads the byte at offset and advances the offset by one.
    /// </summary>
    private static void Deserialize(out byte value, byte[] source, ref int offset) {
        value = source[offset++];
    }
}
