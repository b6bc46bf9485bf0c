/*
 * Tests of the scene's decoration components, each building its own objects with no shared state.
 * A test spawns a component, sets its public fields directly or its private ones by name through
 * Set, then pumps frames and checks transforms, meshes, material offsets, animator flags or
 * velocities. The expected numbers take 60 frames as one second, as the test names and frame
 * counts show: 60 frames for a hundred degrees, 4 * 60 + 1 frames for a four-second maximum.
 */
using Background2D;
using JGCardsTemplate;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The scene's moving decorations: each added as a scene holds it, frames pumped.</summary>
    public class VisualBehaviourTests : EngineTest
    {
        [Fact]
        public void RotateTurnsAHundredDegreesASecond()
        {
            Rotate rotate = Spawn<Rotate>();
            EngineLoop.Frames(60);
            // 60 frames make one second, so the y angle should read 100, compared to one decimal
            // place.
            Assert.Equal(100f, rotate.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void CameraFollowsItsTargetWithinItsBounds()
        {
            CameraSmoothFollow follow = Spawn<CameraSmoothFollow>();
            follow.target = new GameObject("target");
            follow.target.transform.position = new Vector3(50f, 0f, 0f);
            follow.MaxLeftPos = -2f;
            follow.MaxRightPos = 4f;
            // The target at x = 50 lies past the right bound of 4. After 300 frames, both the
            // clamped targetPos and the smoothed camera should have settled on 4.
            EngineLoop.Frames(300);
            Assert.Equal(4f, follow.targetPos.x, 2);
            Assert.Equal(4f, follow.transform.position.x, 2);
        }

        [Fact]
        public void ShipBobsAndTiltsAroundItsStart()
        {
            ShipMover ship = Spawn<ShipMover>();
            ship.transform.position = new Vector3(1f, 2f, 0f);
            EngineLoop.Frames(45);
            // The time is read after the frames are pumped. The expected height is the start
            // height 2 plus sin(2t) * 0.2, and the expected tilt is cos(-2t) * 5 degrees.
            float t = Time.time;
            Assert.Equal(2f + Mathf.Sin(t * 2f) * 0.2f, ship.transform.position.y, 3);
            float tilt = ship.transform.eulerAngles.z;
            // eulerAngles.z runs from 0 to 360, so a tilt of -3 comes back as 357 and is shifted
            // down by 360.
            Assert.Equal(Mathf.Cos(-t * 2f) * 5f, tilt > 180f ? tilt - 360f : tilt, 2);
        }

        [Fact]
        public void UVAnimatorScrollsTheTextureOffsetAndWraps()
        {
            MeshRenderer renderer = Spawn<MeshRenderer>();
            renderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
            UVAnimator uv = renderer.gameObject.AddComponent<UVAnimator>();
            uv.USpeed = 0.6f;
            uv.VSpeed = -0.3f;
            // Over two seconds, U moves 0.6 * 2 = 1.2, which wraps to 0.2, and V moves -0.3 * 2 =
            // -0.6.
            EngineLoop.Frames(120);
            Vector2 offset = uv.GetComponent<Renderer>().material.mainTextureOffset;
            Assert.Equal(0.2f, offset.x, 2);
            Assert.Equal(-0.6f, offset.y, 2);
        }

        [Fact]
        public void ParallaxLayerFollowsTheCameraTarget()
        {
            Camera camera = Spawn<Camera>("Main Camera");
            // The MainCamera tag makes Unity report this camera as Camera.main.
            camera.tag = "MainCamera";
            CameraSmoothFollow follow = camera.gameObject.AddComponent<CameraSmoothFollow>();
            follow.target = new GameObject("target");
            follow.target.transform.position = new Vector3(3f, 0f, 0f);
            follow.MaxLeftPos = -10f;
            follow.MaxRightPos = 10f;
            ParralaxScrolling layer = Spawn<ParralaxScrolling>();
            layer.xOffset = 1f;
            EngineLoop.Frames(120);
            // The expected x is the camera's target x times -0.3 plus the layer's xOffset of 1.
            // For example, a targetPos.x of 3 gives 0.1.
            Assert.Equal(follow.targetPos.x * -0.3f + 1f, layer.transform.position.x, 3);
        }

        [Fact]
        public void BackgroundGridBuildsItsMesh()
        {
            BG_Grid grid = Spawn<BG_Grid>();
            grid.GetComponent<MeshFilter>().sharedMesh = new Mesh();
            grid.xSegments = 4;
            // With 4 x-segments and 0 y-segments, the mesh still has two rows of five vertices (10
            // in all) and four quads of six indices (24). The first quad is 0, 5, 1 and 1, 5, 6,
            // so the vertex rows are five apart.
            grid.ySegments = 0;
            grid.GenerateGrid();
            Mesh mesh = grid.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(10, mesh.vertices.Length);
            Assert.Equal(new[] { 0, 5, 1, 1, 5, 6 }, mesh.triangles[..6]);
            Assert.Equal(24, mesh.triangles.Length);
        }

        [Fact]
        public void AnimationDelayTriggersWithinItsMaximum()
        {
            AnimationDelay delay = Spawn<AnimationDelay>();
            Set(delay, "m_max", 4f);
            Set(delay, "m_triggerName", "Shine");
            Animator animator = delay.GetComponentInChildren<Animator>();
            // After one frame the trigger must still be unset. After 241 frames, just over the
            // four-second m_max, it must have fired whatever delay was drawn.
            EngineLoop.Frames(1);
            Assert.False(animator.GetBool("Shine"));
            EngineLoop.Frames(4 * 60 + 1);
            Assert.True(animator.GetBool("Shine"));
        }

        [Fact]
        public void CoinFxShowsForOneSecondAndIgnoresRepeats()
        {
            CoinFx coin = Spawn<CoinFx>();
            coin.gameObject.SetActive(false);
            // MoveAnimation shows the inactive coin at once.
            coin.MoveAnimation();
            Assert.True(coin.gameObject.activeSelf);
            EngineLoop.Frames(30);
            // This repeat call comes 30 frames in and must be ignored: the coin hides 61 frames
            // after the first call, while a restarted timer would keep it shown.
            coin.MoveAnimation();
            EngineLoop.Frames(31);
            Assert.False(coin.gameObject.activeSelf);
            Assert.False(coin.isAnimating);
        }

        [Fact]
        public void DungeonCharacterSwingsAndFacesItsWay()
        {
            DungeonCharacterAnimator character = Spawn<DungeonCharacterAnimator>();
            for (int i = 0; i < 200; i++)
            {
                EngineLoop.Frame();
                Vector3 position = character.transform.position;
                Assert.InRange(position.x, -3f, 3f);
                // The x scale's size stays 0.5 while its sign may flip as the character turns to
                // face its way.
                Assert.Equal(0.5f, Mathf.Abs(character.transform.localScale.x));
            }
        }

        [Fact]
        public void FogOfWarFollowsTheCharacterKeepingItsDepth()
        {
            FogOfWarAlphaPositioner fog = Spawn<FogOfWarAlphaPositioner>();
            fog.transform.position = new Vector3(0f, 0f, 5f);
            fog.dungeonCharacter = new GameObject("hero").transform;
            fog.dungeonCharacter.position = new Vector3(2f, -1f, 9f);
            EngineLoop.Frames(2);
            // x and y come from the hero, while z keeps the fog's own 5 instead of the hero's 9.
            Assert.Equal(new Vector3(2f, -1f, 5f), fog.transform.position);
        }

        [Fact]
        public void LogoSpecularitySweepsThenWaits()
        {
            LogoSpecularityAnimator logo = Spawn<LogoSpecularityAnimator>();
            logo.startX = -1f;
            logo.endX = 1f;
            logo.speed = 2f;
            logo.delay = 1f;
            // At speed 2, the sweep from -1 to 1 takes one second, so after half a second it is
            // near 0.
            EngineLoop.Frames(30);
            Assert.InRange(logo.transform.position.x, -0.1f, 0.1f);
            // After 70 frames the sweep has ended at 1 and the one-second delay is running.
            EngineLoop.Frames(40);
            Assert.InRange(logo.transform.position.x, 1f, 1.1f);
            // After 130 frames, about 2.17 s, the delay has passed and a new sweep has started
            // left of 0.
            EngineLoop.Frames(60);
            Assert.True(logo.transform.position.x < 0f);
        }

        [Fact]
        public void NightAndDayMaskGrowsFromNothingToItsMaximum()
        {
            NightAndDayMaskAnimator mask = Spawn<NightAndDayMaskAnimator>();
            mask.speed = Mathf.PI;
            mask.maxScale = 2f;
            // With speed π, the scale reaches its maximum of 2 after one second and is back to 0
            // after two seconds.
            EngineLoop.Frames(60);
            Assert.Equal(2f, mask.transform.localScale.x, 2);
            EngineLoop.Frames(60);
            Assert.Equal(0f, mask.transform.localScale.y, 2);
        }

        [Fact]
        public void PlayerStandsIdleWithoutTouches()
        {
            PlayerControls player = Spawn<Rigidbody2D>("Player").gameObject.AddComponent<PlayerControls>();
            var gfx = new GameObject("GFX");
            gfx.transform.SetParent(player.transform);
            var animator = new GameObject("Anim").AddComponent<Animator>();
            animator.transform.SetParent(gfx.transform);
            // The velocity of 3 must be stopped within two frames when there are no touches, with
            // Idle set and Walk clear.
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
            EngineLoop.Frames(2);
            Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
            Assert.True(animator.GetBool("Idle"));
            Assert.False(animator.GetBool("Walk"));
        }

        [Fact]
        public void CounterPopsAndSettlesBack()
        {
            BJCounter counter = Spawn<BJCounter>();
            counter.gameObject.SetActive(false);
            // The text changes even on the inactive counter, which GetComponentInChildren(true)
            // can still reach.
            counter.UpdateValue(17);
            Assert.Equal("17", counter.GetComponentInChildren<Text>(true).text);
            // Nine frames in, the scale has popped past 1.05. After 29 frames it is back to
            // exactly 1.
            EngineLoop.Frames(9);
            Assert.True(counter.transform.localScale.x > 1.05f);
            EngineLoop.Frames(20);
            Assert.Equal(new Vector2(1f, 1f), (Vector2)counter.transform.localScale);
            counter.MoveTo(new Vector3(5f, 0f, 0f));
            EngineLoop.Frames(20);
            Assert.Equal(new Vector3(5f, 0f, 0f), counter.transform.localPosition);
        }

        [Fact]
        public void PromotionalStripDriftsAndRecyclesFourTiles()
        {
            PromotionalScroll scroll = Spawn<PromotionalScroll>();
            var content = (RectTransform)scroll.transform.Find("Content");
            for (int i = 0; i < 8; i++) new GameObject("tile" + i).transform.SetParent(content);
            Set(scroll, "PerSize", 300f);
            Set(scroll, "Speed", -1500f);
            Set(scroll, "MinPos", -1300f);
            Set(scroll, "MaxPos", 1300f);
            // Sixty frames at -1500 per second carry the content to -1500, past MinPos of -1300.
            EngineLoop.Frames(60);
            Assert.Equal(-1500f, content.localPosition.x, 1);
            // The content is shifted back by four 300-wide tiles, -1500 + 1200 = -300, and tile4
            // becomes the first child.
            scroll.OnValueChanged(Vector2.zero);
            Assert.Equal(-300f, content.localPosition.x, 1);
            Assert.Equal("tile4", content.GetChild(0).name);
            // Once dragged, the content stops drifting: ten more frames leave it at -300.
            scroll.OnDrag(null);
            EngineLoop.Frames(10);
            Assert.Equal(-300f, content.localPosition.x, 1);
        }
    }
}
