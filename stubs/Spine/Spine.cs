// Stand-in for the Spine runtime's core (spine-csharp 3.6): skeleton data, skeletons, bones, slots
// and skins hold what the host sets up; nothing is posed or animated. As in 3.6 the follower code
// reads the lower-case fields worldX, worldY, flipX and flipY.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class BoneData
    {
        public BoneData(string name) { Name = name; }

        public string Name { get; }
    }

    public class SlotData
    {
        public SlotData(string name) { Name = name; }

        public string Name { get; }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }

        public string Name { get; }
    }

    public class SkeletonData
    {
        public List<BoneData> Bones { get; } = new List<BoneData>();

        public List<SlotData> Slots { get; } = new List<SlotData>();

        public List<Skin> Skins { get; } = new List<Skin>();

        public BoneData FindBone(string boneName) { return Bones.Find(b => b.Name == boneName); }
    }

    public class Bone
    {
        public float worldX;
        public float worldY;

        public Bone(BoneData data) { Data = data; }

        public BoneData Data { get; }

        public float WorldRotationX { get; set; }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }

        public SlotData Data { get; }

        public float A { get; set; } = 1f;
    }

    public class Skeleton
    {
        public bool flipX;
        public bool flipY;

        /// <summary>A bone and a slot for each of the data's.</summary>
        public Skeleton(SkeletonData data)
        {
            Data = data;
            data.Bones.ForEach(b => Bones.Add(new Bone(b)));
            data.Slots.ForEach(s => Slots.Add(new Slot(s)));
        }

        public SkeletonData Data { get; }

        public List<Bone> Bones { get; } = new List<Bone>();

        public List<Slot> Slots { get; } = new List<Slot>();

        public Skin Skin { get; private set; }

        public Bone FindBone(string boneName) { return Bones.Find(b => b.Data.Name == boneName); }

        public Slot FindSlot(string slotName) { return Slots.Find(s => s.Data.Name == slotName); }

        public void SetSkin(string skinName)
        {
            Skin skin = Data.Skins.Find(s => s.Name == skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
            Skin = skin;
        }
    }

    public class Event { }
}
