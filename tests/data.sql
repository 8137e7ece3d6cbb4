-- Test rows: Token 101 has two rows for segment 1 and interval 1, and others that must not come back.
DELETE FROM PeriodicMarketMovementData WHERE Token IN (101, 102);
INSERT INTO PeriodicMarketMovementData (Token, MarketSegmentId, TimeInterval, sTitle, sSizePosInfo, sURL) VALUES
    (101, 1, 1, 't1', 's1', 'u1'),
    (101, 2, 1, 'x', 'x', 'x'),
    (101, 1, 2, 'y', 'y', 'y'),
    (102, 1, 1, 'z', 'z', 'z'),
    (101, 1, 1, 't2', 's2', 'u2');
