/*
 * Runs a persistent sound manager with a fixed pool of 48 slots, each holding a name, a type tag
 * and an AudioSource added to this GameObject. A sound must be registered with _SetData, which
 * loads Resources/Audio/<name>, before play, stop, volume or length calls can find it by name.
 * Stop and destroy requests can target listed names, one type, or everything. The everything form
 * skips slots marked NotBatchControl unless forced. Only one volume fade runs at a time, and
 * IE_Coroutine and st_IECoroutineControlINDEX track it.
 */
using System.Collections;
using UnityEngine;
using MyLib;
using MyLib.MyDT;

public class AudioManager : MonoBehaviour
{
	private static AudioManager AudioManagerInstance;		// どのスクリプトからでも参照ができるように、staticで宣言
	/// <summary>
	/// Pool size. When all 48 slots hold a source, registering a new name does nothing.
	/// </summary>
	private const int MAX_SOUND = 48;
	private SoundClass[] C_SoundClass = new SoundClass[MAX_SOUND];
	private System.Collections.IEnumerator IE_Coroutine;
	/// <summary>
	/// Index of the slot the current fade belongs to. MAX_SOUND means no fade, which is why the
	/// type modes check the range before indexing with it.
	/// </summary>
	private int st_IECoroutineControlINDEX = MAX_SOUND;

	//インスタンスを他スクリプトから取得するプロパティ
	public static AudioManager instance
	{
		get { return AudioManagerInstance; }
	}

	/// <summary>
	/// A slot is free when ASource is null; that is the only test SetSoundData uses.
	/// </summary>
	private class SoundClass
	{
		public enumSoundType enSoundType;
		public string		 SoundName;
		public AudioSource	 ASource;
		public bool			 NotBatchControl;

		public SoundClass()
		{
			enSoundType		= enumSoundType.NoType;
			SoundName		= null;
			ASource			= null;
			NotBatchControl	= false;
		}
	}

	/// <summary>
	/// Every slot object is created here, so later methods read C_SoundClass[i] fields without
	/// checking the slot itself for null.
	/// </summary>
	void Awake()
	{
		//アプリ起動時のみ、シーン間をゲームオブジェクトが移動する。２回目以降DontDestroyOnLoadは効かないので、アタッチしているゲームオブジェクトを破壊
		if( null != AudioManagerInstance )
		{
			Destroy( gameObject );
			return;
		}
		//シーンが切り替わってもゲームオブジェクトが破壊されないように
		DontDestroyOnLoad( gameObject );
		//インスタンスが自身のスクリプトを参照できるように
		AudioManagerInstance = this;

		//ここからはAwake()の中身

		//使う本数だけSoundClass配列に確保しておく
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			C_SoundClass[i] = new SoundClass();
		}
	}

	/// <summary>
	/// Forced, so slots marked NotBatchControl are released too.
	/// </summary>
	void OnApplicationQuit()
	{
		//アプリ終了時の強制ALLDelete
		_Destroy( true );
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			C_SoundClass[i] = null;
		}
	}

	public void _ALLSoundStop()
	{
		_Stop( true );
	}

	public void _ALLSoundDestroy()
	{
		_Destroy( true );
	}

	/// <summary>
	/// By default a sound has no type, is affected by batch stops and plays at full volume. It also
	/// loops, so one-shot effects must pass false.
	/// </summary>
	public void _SetData( string SoundName, enumSoundType enumSelectSoundType = enumSoundType.NoType, bool NotBatchControl = false, float AuVolume = 1.0f, bool LoopFlg = true )
	{
		SetSoundData( SoundName, enumSelectSoundType, NotBatchControl, AuVolume, LoopFlg );
	}
	//BGM生成時のみ使用
	public void _ChgLoopFlg( string SoundName, bool bLoopFlg )
	{
		ChgSELoopFlg( SoundName, bLoopFlg );
	}

	public void _Play( string SoundName )
	{
		PlaySound( SoundName );
	}
	public void _PlayVolume( string SoundName, float fMinVol, float fMaxVol, float fTime, bool bPause=false )
	{
		PlaySoundVolume( SoundName, fMinVol, fMaxVol, fTime, bPause );
	}

	public void _Stop( params string[] SoundName )
	{
		StopSound( SoundName );
	}
	public void _Stop( enumSoundType enumSelectSoundType, bool ForcedProcessFlg = false )
	{
		string[] SoundName = new string[0];
		StopSound( SoundName, enumSelectSoundType, ForcedProcessFlg );
	}
	public void _Stop( bool ForcedProcessFlg = false )
	{
		string[] SoundName = new string[0];
		StopSound( SoundName, enumSoundType.NoType, ForcedProcessFlg );
	}
	public void _StopEffect( string SoundName, float StopTime )
	{
		StopSoundEffect( SoundName, StopTime );
	}

	public void _Destroy( params string[] SoundName )
	{
		DestroySound( SoundName );
	}
	public void _Destroy( enumSoundType enumSelectSoundType, bool ForcedProcessFlg = false )
	{
		string[] SoundName = new string[0];
		DestroySound( SoundName, enumSelectSoundType, ForcedProcessFlg );
	}
	public void _Destroy( bool ForcedProcessFlg = false )
	{
		string[] SoundName = new string[0];
		DestroySound( SoundName, enumSoundType.NoType, ForcedProcessFlg );
	}

	public float _ReturnSoundLength( string SoundName )
	{
		return ReturnSoundLength( SoundName );
	}

	public float _ReturnSoundVolume( string SoundName )
	{
		return ReturnSoundVolume( SoundName );
	}
	/// <summary>
	/// Resources.Load returns null for a missing file. The slot is still registered, but play and
	/// fade calls skip it because its clip is null.
	/// </summary>
	AudioClip AudioClipLoadRetrun( string SoundName )
	{

		return Resources.Load( "Audio/" + SoundName ) as AudioClip;
	}

	/// <summary>
	/// If the name is already registered the call returns at once, so calling it again with another
	/// volume or loop setting keeps the first settings. Otherwise the lowest free slot is taken.
	/// </summary>
	void SetSoundData( string SoundName, enumSoundType enumSelectSoundType, bool NotBatchControl, float AuVolume, bool LoopFlg )
	{
		//まずは同じものが無いか確認して同じなら早々に抜ける。
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( SoundName == C_SoundClass[i].SoundName )
			{
				return;
			}
		}
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( null == C_SoundClass[i].ASource )
			{
				C_SoundClass[i].SoundName = SoundName;
				C_SoundClass[i].NotBatchControl = NotBatchControl;
				C_SoundClass[i].enSoundType = enumSelectSoundType;
				C_SoundClass[i].ASource = gameObject.AddComponent<AudioSource>();
				C_SoundClass[i].ASource.Stop();				//自動再生をしないようにしておく
				C_SoundClass[i].ASource.clip = AudioClipLoadRetrun( SoundName );
				C_SoundClass[i].ASource.volume = AuVolume;
				C_SoundClass[i].ASource.loop = LoopFlg;
				return;
			}
		}
	}

	void ChgSELoopFlg( string SoundName, bool bLoopFlg )
	{
		Debug.Log( "ChgSELoopFlg => " + SoundName );
	}

	/// <summary>
	/// Stop before Play restarts the clip from the beginning. Names that are not registered, or
	/// that have no clip, do nothing.
	/// </summary>
	void PlaySound( string SoundName )
	{
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( SoundName == C_SoundClass[i].SoundName && null != C_SoundClass[i].ASource.clip )
			{
				C_SoundClass[i].ASource.Stop();
				C_SoundClass[i].ASource.Play();
				return;
			}
		}
	}

	/// <summary>
	/// Any running fade is cancelled first, even one on another slot, because only one coroutine is
	/// tracked.
	/// </summary>
	void PlaySoundVolume( string SoundName, float fMinVol, float fMaxVol, float fTime, bool bPause )
	{
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( SoundName == C_SoundClass[i].SoundName && null != C_SoundClass[i].ASource.clip )
			{
				StopIE_Coroutine();
				IE_Coroutine = IE_PlaySoundVolume( i, fMinVol, fMaxVol, fTime, bPause );
				st_IECoroutineControlINDEX = i;
				StartCoroutine( IE_Coroutine );
				return;
			}
		}
	}
	/// <summary>
	/// The volume ramps linearly from fMinVol to fMaxVol over fTime seconds. For example, with 0 to
	/// 1 over 2 s, the volume is 0.25 after 0.5 s, and it is set to exactly 1 once 2 s have passed.
	/// </summary>
	IEnumerator IE_PlaySoundVolume( int Index, float fMinVol, float fMaxVol, float fTime, bool bPause )
	{

		C_SoundClass[Index].ASource.Stop();

		if( !bPause )
		{
			C_SoundClass[Index].ASource.volume = fMinVol;
		}
		C_SoundClass[Index].ASource.Play();
		float fTimer = 0.0f;
		float fDiffVol = fMaxVol - fMinVol;
		while( true )
		{
			fTimer += Time.deltaTime;
			// An fTime of zero or less jumps straight to fMaxVol on the first pass, so the
			// division below never divides by zero.
			if( fTime <= fTimer )
			{
				C_SoundClass[Index].ASource.volume = fMaxVol;
				yield return 0;
				break;
			}
			C_SoundClass[Index].ASource.volume = fMinVol + ( fTimer * fDiffVol / fTime );
			yield return 0;
		}
	}

	/// <summary>
	/// Returns the clip length in seconds. It returns 0 for an empty name, an unregistered name or
	/// a missing clip; a null name throws on Length.
	/// </summary>
	float ReturnSoundLength( string SoundName )
	{
		if( 0 != SoundName.Length )
		{
			for( int i = 0; i < MAX_SOUND; ++i )
			{
				if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && SoundName == C_SoundClass[i].SoundName )
				{
					return C_SoundClass[i].ASource.clip.length;
				}
			}
		}

		return 0.0f;
	}

	/// <summary>
	/// A result of 0 cannot tell a missing sound apart from one whose volume is 0.
	/// </summary>
	float ReturnSoundVolume( string SoundName )
	{
		if( 0 != SoundName.Length )
		{
			for( int i = 0; i < MAX_SOUND; ++i )
			{
				if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && SoundName == C_SoundClass[i].SoundName )
				{
					return C_SoundClass[i].ASource.volume;
				}
			}
		}

		return 0.0f;
	}

	/// <summary>
	/// Listed names stop whatever NotBatchControl says. Type mode stops every playing slot of that
	/// type and ignores ForcedProcessFlg. With no names and no type, the current fade is cancelled
	/// and every playing slot is stopped except NotBatchControl ones, unless forced.
	/// </summary>
	void StopSound( string[] SoundName, enumSoundType enumSelectSoundType = enumSoundType.NoType, bool ForcedProcessFlg = false )
	{
		//----------------------------------------最低１音声入力があるモード---------------------------------------------
		if( 0 != SoundName.Length )
		{
			//入力された音声の数だけ回って停止
			for( int j = 0; j < SoundName.Length; ++j )
			{
				for( int i = 0; i < MAX_SOUND; ++i )
				{
					if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && SoundName[j] == C_SoundClass[i].SoundName )
					{
						// The fade must be cancelled here, or its coroutine keeps writing the
						// volume, and a fade-out would still call Stop and restore the volume
						// afterwards.
						if( i == st_IECoroutineControlINDEX )
						{
							StopIE_Coroutine();
						}
						C_SoundClass[i].ASource.Stop();
					}
				}
			}
		}
		//----------------------------------------音声入れて無いモード---------------------------------------------
		else
		{
			//種類別モードは一致するものを全部止める
			if( enumSoundType.NoType != enumSelectSoundType )
			{
				if( MAX_SOUND > st_IECoroutineControlINDEX && enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType )
				{
					StopIE_Coroutine();
				}
				for( int i = 0; i < MAX_SOUND; ++i )
				{
					if( null != C_SoundClass[i].ASource && enumSelectSoundType == C_SoundClass[i].enSoundType && C_SoundClass[i].ASource.isPlaying )
					{
						C_SoundClass[i].ASource.Stop();
					}
				}
			}
			//種類別無しモードは全部止める
			else
			{
				StopIE_Coroutine();
				for( int i = 0; i < MAX_SOUND; ++i )
				{
					if( null != C_SoundClass[i].ASource && C_SoundClass[i].ASource.isPlaying )
					{
						// This is the same as ForcedProcessFlg || !NotBatchControl.
						if( ForcedProcessFlg || ( !ForcedProcessFlg && !C_SoundClass[i].NotBatchControl ) )
						{
							C_SoundClass[i].ASource.Stop();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A fade-out starts only if the sound is playing; otherwise nothing happens and any current
	/// fade keeps running.
	/// </summary>
	void StopSoundEffect( string SoundName, float StopTime )
	{
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && SoundName == C_SoundClass[i].SoundName )
			{
				if( C_SoundClass[i].ASource.isPlaying )
				{
					StopIE_Coroutine();
					IE_Coroutine = IE_StopSoundEffect( i, StopTime );
					st_IECoroutineControlINDEX = i;
					StartCoroutine( IE_Coroutine );
					return;
				}
			}
		}
	}
	
	public void _StopIE_Coroutine()
	{
		StopIE_Coroutine();
	}

	/// <summary>
	/// A fade that ends by itself leaves IE_Coroutine and the index set, until the next call here
	/// clears them.
	/// </summary>
	private void StopIE_Coroutine()
	{
		if( null != IE_Coroutine )
		{
			StopCoroutine( IE_Coroutine );
			IE_Coroutine = null;
			st_IECoroutineControlINDEX = MAX_SOUND;
		}
	}

	/// <summary>
	/// The volume falls linearly from its starting value to 0. For example, with a 2 s fade from
	/// 0.8, the volume is 0.6 after 0.5 s. After a frame at 0 the source is stopped and its old
	/// volume restored, so the next Play uses the old level again.
	/// </summary>
	IEnumerator IE_StopSoundEffect( int Index, float StopTime )
	{
		float fStopTime = StopTime;
		float fVol = C_SoundClass[Index].ASource.volume;
		while( true )
		{
			fStopTime -= Time.deltaTime;
			if( 0.0f >= fStopTime )
			{
				fStopTime = 0;
				C_SoundClass[Index].ASource.volume = fStopTime;
				yield return 0;
				break;
			}

			C_SoundClass[Index].ASource.volume = ( fStopTime * fVol / StopTime );

			yield return 0;
		}
		C_SoundClass[Index].ASource.Stop();
		C_SoundClass[Index].ASource.volume = fVol;
	}

	/// <summary>
	/// Uses the same three modes as StopSound, but it frees each matched slot for reuse instead of
	/// only stopping it. It then unloads assets that are no longer referenced. Unlike StopSound,
	/// type mode here also requires the slot to have a clip.
	/// </summary>
	void DestroySound( string[] SoundName, enumSoundType enumSelectSoundType = enumSoundType.NoType, bool ForcedProcessFlg = false )
	{
		//----------------------------------------最低１音声入力があるモード---------------------------------------------
		if( 0 != SoundName.Length )
		{
			for( int j = 0; j < SoundName.Length; ++j )
			{
				for( int i = 0; i < MAX_SOUND; ++i )
				{
					if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && SoundName[j] == C_SoundClass[i].SoundName )
					{
						if( i == st_IECoroutineControlINDEX )
						{
							StopIE_Coroutine();
						}
						RefreshAudioSource( i );
					}
				}
			}
		}
		//----------------------------------------音声入れて無いモード---------------------------------------------
		else
		{
			//種類別モードは一致するものを全部止める
			if( enumSoundType.NoType != enumSelectSoundType )
			{
				if( MAX_SOUND > st_IECoroutineControlINDEX && enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType )
				{
					StopIE_Coroutine();
				}
				if( 0 < C_SoundClass.Length )
				{
					for( int i = 0; i < MAX_SOUND; ++i )
					{
						if( null != C_SoundClass[i].ASource && null != C_SoundClass[i].ASource.clip && enumSelectSoundType == C_SoundClass[i].enSoundType )
						{
							RefreshAudioSource( i );
						}
					}
				}
			}
			//種類別無しモードは全部止める
			else
			{
				StopIE_Coroutine();
				for( int i = 0; i < MAX_SOUND; ++i )
				{
					if( null != C_SoundClass[i].ASource )
					{
						if( ForcedProcessFlg || ( !ForcedProcessFlg && !C_SoundClass[i].NotBatchControl ) )
						{
							RefreshAudioSource( i );
						}
					}
				}
			}
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Clearing the name makes later lookups miss this slot. A null ASource marks the slot free for
	/// SetSoundData.
	/// </summary>
	private void RefreshAudioSource( int Index )
	{
		if( Index < C_SoundClass.Length )
		{
			C_SoundClass[Index].ASource.Stop();
			C_SoundClass[Index].SoundName = null;
			C_SoundClass[Index].enSoundType = enumSoundType.NoType;
			Destroy( C_SoundClass[Index].ASource );
			C_SoundClass[Index].ASource.clip = null;
			Destroy( C_SoundClass[Index].ASource );
			C_SoundClass[Index].ASource = null;
		}
	}

	public bool isPlaySound( string SoundName )
	{
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			// The null-name check skips freed slots before their AudioSource is read.
			if( null != C_SoundClass[i].SoundName && SoundName == C_SoundClass[i].SoundName && C_SoundClass[i].ASource.isPlaying )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Volume is set on every slot with the name at once, but a fade that is running on that slot
	/// overwrites it on its next frame.
	/// </summary>
	public void chageVolume( string SoundName, float Volume )
	{
		for( int i = 0; i < MAX_SOUND; ++i )
		{
			if( null != C_SoundClass[i].SoundName && SoundName == C_SoundClass[i].SoundName )
			{
				C_SoundClass[i].ASource.volume = Volume;
			}
		}
	}
}
