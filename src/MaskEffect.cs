using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pops the mask in front of the overlay camera, splits its halves apart, then restores it, with
/// player input disabled for the whole sequence.
/// </summary>
public class MaskEffect : MonoBehaviour
{
    [Header("Referencias")]
    public Transform childLeft;
    public Transform childRight;
    public Transform overlayCam;

    // Guardaremos la posición original de cada una
    private Vector3 _startLocalPosLeft;
    private Vector3 _startLocalPosRight;
    private List<InputHandler> _inputHandlers;

    [Header("Configuración")]
    public float distanceInFrontOfCamera = 3.0f; // Frente al hijo físico
    public float separationDistance = 2.0f;      // Lo mismo para ambos lados en X
    public float duration = 0.5f;

    void Awake()
    {
        // Guardamos en qué posición local están antes de hacer nada
        _startLocalPosLeft = childLeft.localPosition;
        _startLocalPosRight = childRight.localPosition;

        // Escala inicial a cero para el pop-in
        transform.localScale = Vector3.zero;
    }

    void Start()
    {
        // Only handlers active at Start are collected; ones enabled later are never disabled here.
        _inputHandlers = FindObjectsByType<InputHandler>(FindObjectsInactive.Exclude, FindObjectsSortMode.InstanceID).ToList();
    }

    public void PerformSplit(Action onSwitchMoment, bool player1)
    {
        foreach (InputHandler inputHandler in _inputHandlers)
        {
            inputHandler.DisableInputs(InputType.PlayerInput);
        }
        // 1. Posicionar el padre delante de la cámara superior
        transform.position = overlayCam.position + overlayCam.forward * distanceInFrontOfCamera;
        // LookAt makes the mask face the camera, so the halves move along the camera's right axis.
        transform.LookAt(overlayCam);

        Sequence seq = DOTween.Sequence();

        // --- FASE 1: POP IN ---
        seq.Append(transform.DOScale(Vector3.one, duration* 0.5f).SetEase(Ease.OutBack));

        // --- 2. DESACOPLAR ---
        seq.AppendCallback(() => 
        { 
            // Detached so the halves can move in world space without inheriting the parent's scale
            // or rotation.
            childLeft.parent = null; 
            childRight.parent = null; 
        });

        // The swap runs behind the popped-in mask, once its halves are detached.
        if (onSwitchMoment != null)
            seq.AppendCallback(() => onSwitchMoment.Invoke());

        // --- 3. SEPARACIÓN ---
        Vector3 camRight = overlayCam.right;
        // Targets come from where the halves stand once the mask has popped in to full scale.
        Vector3 targetLeft = transform.position + transform.rotation * _startLocalPosLeft - (camRight * separationDistance);
        Vector3 targetRight = transform.position + transform.rotation * _startLocalPosRight + (camRight * separationDistance);

        seq.Append(childLeft.DOMove(targetLeft, duration).SetEase(Ease.OutQuad));
        seq.Join(childRight.DOMove(targetRight, duration).SetEase(Ease.OutQuad));

        // --- 4. CONFIRMAR REUNIÓN ---
        seq.AppendInterval(0.2f);

        // --- 5. POP OUT (Desaparecer) ---
        seq.OnComplete(() =>
        {
            // Reparenting, restoring local pose and zeroing scale leave the mask ready for the
            // next split.
            childLeft.parent = transform;
            childRight.parent = transform;
            childLeft.localRotation = Quaternion.identity;
            childRight.localRotation = Quaternion.identity;

            childLeft.localPosition = _startLocalPosLeft;
            childRight.localPosition = _startLocalPosRight;

            transform.localScale = Vector3.zero;

            foreach (InputHandler inputHandler in _inputHandlers)
            {
                // Input is enabled only on completion; a killed sequence would leave it disabled.
                inputHandler.EnableInputs(InputType.PlayerInput);
            }
        });
    }
}
