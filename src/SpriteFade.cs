/*
 * Fades every SpriteRenderer under a GameObject by scaling each renderer's base alpha by the value
 * BaseFade passes to SetAlpha. The renderer list is cached per GameObject in a static dictionary
 * at the first Awake and removed in OnDestroy. Each component also remembers each renderer's base
 * color and the last color it wrote.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFade : BaseFade
{
	static Dictionary<GameObject,SpriteRenderer[]> dicRenderers =
		new Dictionary<GameObject, SpriteRenderer[]>();

	SpriteRenderer[] renderers;
	Dictionary<SpriteRenderer,Color> dicDefaultColor =
		new Dictionary<SpriteRenderer, Color>();
	Dictionary<SpriteRenderer,Color> dicLastColor =
		new Dictionary<SpriteRenderer, Color>();

	void Awake()
	{
		if( dicRenderers.ContainsKey( gameObject ) )
		{
			renderers = dicRenderers[ gameObject ];
		}
		else
		{
			renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
			dicRenderers.Add( gameObject, renderers );
		}

		foreach( var renderer in renderers )
		{
			dicDefaultColor.Add( renderer, renderer.color );
			dicLastColor.Add( renderer, dicDefaultColor[ renderer ] );
		}
	}

	void OnDestroy()
	{
		dicRenderers.Remove( gameObject );
	}

	protected override void SetAlpha( float alpha )
	{
		foreach( var renderer in renderers )
		{
			var color = renderer.color;
			// A color that differs from the last one written means something else changed it, so
			// that color becomes the new base.
			if( color != dicLastColor[ renderer ] )
			{
				dicDefaultColor[ renderer ] = color;
			}
			var defaultColor = dicDefaultColor[ renderer ];
			// A base alpha of 0.8 with SetAlpha(0.5) writes 0.4; a later SetAlpha(1) restores 0.8.
			defaultColor.a *= alpha;
			renderer.color = defaultColor;
			dicLastColor[ renderer ] = defaultColor;
		}
	}

	public static void Fade( GameObject gameObject, bool fadeIn, Callback onComplete )
	{
		StartFade<SpriteFade>( gameObject, fadeIn, DefaultDuration, onComplete );
	}

	public static void Fade( GameObject gameObject, bool fadeIn, float duration, Callback onComplete )
	{
		StartFade<SpriteFade>( gameObject, fadeIn, duration, onComplete );
	}
	
	public static void Cancel( GameObject gameObject )
	{
		Cancel<SpriteFade>( gameObject );
	}
}
